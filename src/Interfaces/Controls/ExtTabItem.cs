using System.Windows.Controls;

namespace Interfaces.Controls
{
    /// <summary>
    /// The settings tab a plug-in returns; Proxy saves it through Save.
    /// </summary>
    public class ExtTabItem : TabItem
    {
        public virtual void Save()
        {
        }
    }
}
