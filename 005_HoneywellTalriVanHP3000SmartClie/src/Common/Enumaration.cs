namespace Honeywell.TalriVan.HP3000SmartClient.Common
{
    public static class Enumaration
    {
        /// <summary>
        /// Group type ids of NextGen product groups, as the NextGen import gives them (channel
        /// groups 8, product wide parameters 7, summary 11).
        /// </summary>
        public enum NGPropertyGroupType
        {
            Productparameters = 7,
            Generalparameters = 8,
            SystemConfigurationArea = 11
        }
    }
}
