/*
 * Wraps a storage's resources for a combo box: the list shows the display name taken at
 * construction, and Storage returns the wrapped object for the chosen entry.
 */
using TorbeRo.Drive.UI.Utils;

namespace TorbeRo.Drive.UI.Controls
{
  [System.Reflection.Obfuscation(Exclude = true)]
  public class StoragesComboBoxItem
  {
    StorageResources m_storageResources;
    string m_displayName;

    public override string ToString()
    {
      return m_displayName;
    }

    public StoragesComboBoxItem(StorageResources storageResources)
    {
      m_storageResources = storageResources;
      m_displayName = storageResources.DisplayName;
    }

    public StorageResources Storage
    {
      get { return m_storageResources; }
    }
  }
}
