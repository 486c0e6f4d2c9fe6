namespace Galtarix.CEBPM.ThinClient.DocumentServices.Configuration {
    /// <summary>
    /// Possible types of settings.
    /// String: free text
    /// Integer: In the case of value type setting, value should be parsed before.
    /// Boolean: Possible values : {True|False|0|1}. 
    /// </summary>
    public enum SettingDataType {
        /// <summary>
        /// The values are implicit, so String = 0, Integer = 1 and Boolean = 2 follow declaration
        /// order.
        /// </summary>
        String,
        Integer,
        Boolean
    }
}
