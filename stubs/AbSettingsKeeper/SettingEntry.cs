// Stand-in for the outside library AbSettingsKeeper: one stored setting, as GetAllEntries returns it.
namespace AbSettingsKeeper
{
    public class SettingEntry
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
