/*
 * Declares type option listing, lookup and maintenance; Add and Update take a TypeOptionDetail,
 * while GetTypeOption returns a TypeOption.
 */
using System.Collections.Generic;
namespace Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces
{
    public interface ITypeOptionService
    {
        List<TypeOptionDetail> GetAllTypeOptions();
        TypeOption GetTypeOption(int typeOptionId);
        bool Add(TypeOptionDetail typeOption);
        bool Delete(TypeOption typeOption);
        bool Update(TypeOptionDetail typeOption);
    }
}
