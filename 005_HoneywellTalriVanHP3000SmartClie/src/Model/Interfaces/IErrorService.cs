
namespace Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces
{
    /// <summary>
    /// Interface for Error handler service
    /// </summary>
    public interface IErrorService
    {
        /// <summary>
        /// To add to error logger
        /// </summary>
        /// <param name="error">Error to be logged</param>
        /// <returns>true / false</returns>
        bool Add(ELMAH_Error error);
    }
}
