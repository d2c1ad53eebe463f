/*
 * Call log service contract: add LogEntryItem entries and supply a WPF UserControl for the log.
 */
using System.Windows.Controls;

namespace Interfaces
{
    public interface ICallLogService
    {
        void AddLogEntry(LogEntryItem item);
        UserControl GetCallLogControl();
    }
}
