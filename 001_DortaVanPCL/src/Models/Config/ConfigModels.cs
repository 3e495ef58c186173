namespace DortaVan.PCL.Models.Config
{
    /// <summary>
    /// The device fields sent with every login.
    /// </summary>
    public class Device
    {
        public string DevicePlatform { get; set; }

        public string DeviceConnection { get; set; }

        public string DeviceModel { get; set; }

        public string DeviceVersion { get; set; }

        public string DeviceId { get; set; }

        public string UUID { get; set; }
    }

    public class AppInfo
    {
        public string AppName { get; set; }

        public string AppVersion { get; set; }
    }

    /// <summary>
    /// The account's app settings from the login reply; no field of it is read.
    /// </summary>
    public class AppConfiguration
    {
    }
}
