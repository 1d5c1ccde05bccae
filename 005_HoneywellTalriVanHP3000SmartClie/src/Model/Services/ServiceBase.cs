using System;
using System.Security.Principal;
using System.Windows;

namespace Honeywell.TalriVan.HP3000SmartClient.Model.Services
{
    /// <summary>
    /// Each service instance builds its own context in the constructor, so services never share
    /// one.
    /// </summary>
    public class ServiceBase
    {
        protected HP3000Entities _db;

        /// <summary>
        /// Base Constructor to Intialize DB
        /// </summary>
        public ServiceBase()
        {
            // EF Database Context for HP3000 Model
            try
            {
                // A construction failure is shown in a message box and rethrown, so the service
                // is not left without a context.
                _db = new HP3000Entities();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                throw;
            }
        }
    }
}
