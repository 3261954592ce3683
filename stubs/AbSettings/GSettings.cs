// Stand-in for the outside library AbSettings: the fixed application settings G.S holds.
namespace AbSettings
{
    public class GSettings
    {
        public string AppName { get; set; }
    }
}
