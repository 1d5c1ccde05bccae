/*
 * Returns every accessibility level by passing the call straight to the _db member inherited from
 * ServiceBase.
 */
using Honeywell.TalriVan.HP3000SmartClient.Model.Interfaces;
using System.Collections.Generic;

namespace Honeywell.TalriVan.HP3000SmartClient.Model.Services
{
    public class AccessibilityLevelService : ServiceBase, IAccessabilityService
    {
        public List<AccessibilityLevel> GetAllAccessibilityLevel()
        {
            return _db.GetAllAccessibilityLevel();
        }
    }
}
