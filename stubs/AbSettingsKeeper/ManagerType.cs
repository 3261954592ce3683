// Stand-in for the outside library AbSettingsKeeper: the storage kinds a SettingsKeeper can use.
namespace AbSettingsKeeper.Managers
{
    public enum ManagerType
    {
        INI
    }
}
