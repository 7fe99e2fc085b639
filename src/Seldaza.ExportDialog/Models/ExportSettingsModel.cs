/*
 * Stores the dialog's export settings as an XML file and reads them back. The file sits in a
 * per-user folder under the application-data directory, named after the resource assembly.
 * SaveSettings creates the folder when needed, serializes the whole object and passes an existing
 * export folder on to the Exporter singleton. GetSettings returns null when the file is missing or
 * cannot be read, so a caller can fall back to defaults. Both methods swallow every exception.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Seldaza.ExportDialog.DataModels;
using Seldaza.ImageLogic.ImageLogics;

namespace Seldaza.ExportDialog.Models
{
  public class ExportSettingsModel
  {
    private ExportSettings _exportSettings;

    /// <summary>
    /// Static field initializers run in the order they are written, so this line must stay above
    /// _userSettingsPath. The filename is a const, so its position does not matter.
    /// </summary>
    private static string _userSettingsDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), System.Windows.Application.ResourceAssembly.GetName().Name);
    private static string _userSettingsPath = Path.Combine(_userSettingsDirectory, _userSettingsFilename);


    private const string _userSettingsFilename = "ExportSettings.xml";

    public void SaveSettings(ExportSettings exportSettings)
    {
      // A failure in any step, whether creating the folder, opening the file or serializing, is
      // swallowed. The export then goes ahead without saved settings or an updated export path.
      try
      {
        if (!Directory.Exists(_userSettingsDirectory))
        {
          Directory.CreateDirectory(_userSettingsDirectory);
        }

        _exportSettings = exportSettings;
        using (var sw = new StreamWriter(_userSettingsPath))
        {
          var xmlSerializer = new XmlSerializer(typeof(ExportSettings));
          xmlSerializer.Serialize(sw, _exportSettings);
        }

        // The settings file is written whatever the path is, but the Exporter path changes only
        // when PathToFile names a folder that exists now.
        if (!string.IsNullOrEmpty(exportSettings.PathToFile) && Directory.Exists(exportSettings.PathToFile))
        {
          Exporter.Instance.SetExportPath(exportSettings.PathToFile);
        }
      }
      catch
      {
        // ignored
      }
    }

    public ExportSettings GetSettings()
    {
      var settings = new ExportSettings();
      // A missing file gives null rather than the empty settings object above, so the caller can
      // tell "never saved" from saved values.
      if (!File.Exists(_userSettingsPath))
      {
        return null;
      }

      try
      {
        using (var sr = new StreamReader(_userSettingsPath))
        using (var xmlReader = XmlReader.Create(sr, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
        {
          var xmlSerializer = new XmlSerializer(typeof(ExportSettings));
          settings = xmlSerializer.Deserialize(xmlReader) as ExportSettings;
        }
      }
      catch
      {
        return null;
      }
      return settings;
    }
  }
}
