using Honeywell.TalriVan.HP3000SmartClient.Model.Services;
using System.Collections.Generic;

namespace Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces
{
    /// <summary>
    /// Interface for accessability entity
    /// </summary>
    public interface IAccessabilityService
    {
        /// <summary>
        /// To Get the complete list of Access Levels
        /// </summary>
        /// <returns>List of Access levels</returns>
        List<AccessibilityLevel> GetAllAccessibilityLevel();
    }
}
