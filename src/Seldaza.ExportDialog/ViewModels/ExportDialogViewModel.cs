/*
 * Drives the export dialog. Init fills the option lists, restores the last saved settings or
 * hard-coded defaults, and then builds PathToFile. Choosing a format or resize mode forwards the
 * choice to SaveVisibilityViewModel and ResizeImageViewModel, which the view binds to.
 * ExportDialogModel calls back into this class through InitDialog and RequestOverwrite. Export
 * hides the dialog, saves the settings, dispatches on ExportImageMode to a single, checked or
 * all-images export, and closes the dialog. In Single mode PathToFile holds a folder plus a file
 * name, and in the other modes just a folder; the extension is kept apart in _extension and
 * appended only at export.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using Seldaza.ExportDialog.DataModels;
using Seldaza.ExportDialog.Models;
using Seldaza.ImageLogic.Enums;
using Seldaza.ImageLogic.Helpers;
using Seldaza.ImageLogic.ImageLogics;
using Seldaza.Localization;
using Seldaza.MessageDialog;
using Common.MVVM;
using Prism.Commands;

namespace Seldaza.ExportDialog.ViewModels
{
  public class ExportDialogViewModel : ObservableItem
  {
    #region Private properties

    private ILocalizator _localizator;
    private ExportDialogModel _exportDialogModel;
    private ExportSettingsModel _exportSettingsModel;

    /// <summary>
    /// Filter string for the save-file dialog, built by SetFormat. For example, PDF gives
    /// "PDF|*.pdf". It is empty for any format not listed in SetFormat's switch.
    /// </summary>
    private string _formatFilter;

    private LoadExportParametersModel _loadExportParametersModel;

    private SaveVisibilityViewModel _saveVisibilityViewModel;
    private ResizeImageViewModel _resizeImageViewModel;

    private ObservableCollection<string> _resizes;
    private ObservableCollection<string> _colorSpaces;
    private ObservableCollection<string> _formats;
    private ObservableCollection<string> _compressions;
    private ObservableCollection<string> _depths;
    private ObservableCollection<string> _pixels;

    private string _selectedResize;
    private string _selectedColorSpace;
    private string _selectedFormat;
    private string _selectedCompression;
    private string _selectedDepth;
    private string _selectedPixel;

    private double _qualityJpg;
    private string _resolution;

    private ImageSelectionEnum _exportImageMode;

    private string _pathToFile;
    /// <summary>
    /// Appended to PathToFile when exporting. It is set from the format's default extension, or
    /// from the file picked in the save dialog.
    /// </summary>
    private string _extension;
    #endregion

    #region Constructors

    public ExportDialogViewModel()
    {
      Init();
    }

    #endregion

    #region Public properties

    public ObservableCollection<string> Resizes
    {
      get
      {
        return _resizes;
      }
      set
      {
        _resizes = value;
        RaisePropertyChanged(() => Resizes);
      }
    }

    public ObservableCollection<string> ColorSpaces
    {
      get
      {
        return _colorSpaces;
      }
      set
      {
        _colorSpaces = value;
        RaisePropertyChanged(() => ColorSpaces);
      }
    }

    public ObservableCollection<string> Formats
    {
      get
      {
        return _formats;
      }
      set
      {
        _formats = value;
        RaisePropertyChanged(() => Formats);
      }
    }

    public ObservableCollection<string> Compressions
    {
      get
      {
        return _compressions;
      }
      set
      {
        _compressions = value;
        RaisePropertyChanged(() => Compressions);
      }
    }

    public ObservableCollection<string> Depths
    {
      get
      {
        return _depths;
      }
      set
      {
        _depths = value;
        RaisePropertyChanged(() => Depths);
      }
    }

    public ObservableCollection<string> Pixels
    {
      get
      {
        return _pixels;
      }
      set
      {
        _pixels = value;
        RaisePropertyChanged(() => Pixels);
      }
    }

    public string SelectedColorSpace
    {
      get
      {
        return _selectedColorSpace;
      }
      set
      {
        _selectedColorSpace = value;
        RaisePropertyChanged(() => SelectedColorSpace);
      }
    }

    public string SelectedResize
    {
      get
      {
        return _selectedResize;
      }
      set
      {
        _selectedResize = value;
        // SetResize runs before the change notification, so the bound sizes and visibility flags
        // are already updated when the view reacts.
        SetResize(_selectedResize);
        RaisePropertyChanged(() => SelectedResize);
      }
    }

    public string SelectedFormat
    {
      get
      {
        return _selectedFormat;
      }
      set
      {
        _selectedFormat = value;
        // SetFormat updates the visibility flags, the dialog filter and _extension, and
        // re-evaluates whether Export is enabled.
        SetFormat(_selectedFormat);
        RaisePropertyChanged(() => SelectedFormat);
      }
    }

    public string SelectedCompression
    {
      get
      {
        return _selectedCompression;
      }
      set
      {
        _selectedCompression = value;
        RaisePropertyChanged(() => SelectedCompression);
      }
    }

    public string SelectedDepth
    {
      get
      {
        return _selectedDepth;
      }
      set
      {
        _selectedDepth = value;
        RaisePropertyChanged(() => SelectedDepth);
      }
    }

    public string SelectedPixel
    {
      get
      {
        return _selectedPixel;
      }
      set
      {
        _selectedPixel = value;
        RaisePropertyChanged(() => SelectedPixel);
      }
    }

    public string Resolution
    {
      get
      {
        return _resolution;
      }
      set
      {
        _resolution = value;
        // TIFF export is enabled only while this text parses as an integer, so every edit must
        // re-query the command.
        ExportCommand.RaiseCanExecuteChanged();
        RaisePropertyChanged(() => Resolution);
      }
    }

    public string PathToFile
    {
      get
      {
        return _pathToFile;
      }
      set
      {
        _pathToFile = value;
        ExportCommand.RaiseCanExecuteChanged();
        RaisePropertyChanged(() => PathToFile);
      }
    }

    public SaveVisibilityViewModel SaveVisibilityViewModel
    {
      get
      {
        return _saveVisibilityViewModel;
      }
      set
      {
        _saveVisibilityViewModel = value;
        RaisePropertyChanged(() => SaveVisibilityViewModel);
      }
    }

    public ResizeImageViewModel ResizeImageViewModel
    {
      get
      {
        return _resizeImageViewModel;
      }
      set
      {
        _resizeImageViewModel = value;
        RaisePropertyChanged(() => ResizeImageViewModel);
      }
    }

    public ImageSelectionEnum ExportImageMode
    {
      get
      {
        return _exportImageMode;
      }
      set
      {
        // The notification is raised only for a real change.
        if (_exportImageMode != value)
        {
          _exportImageMode = value;
          RaisePropertyChanged(() => ExportImageMode);
        }
      }
    }

    public double QualityJpg
    {
      get
      {
        return _qualityJpg;
      }
      set
      {
        _qualityJpg = value;
        RaisePropertyChanged(() => QualityJpg);
      }
    }

    #endregion

    #region Commands

    private DelegateCommand _selectFolderCommand;
    public DelegateCommand SelectFolderCommand
    {
      get
      {
        // Each command is created lazily on first access and reused afterwards. The setters that
        // call ExportCommand.RaiseCanExecuteChanged can therefore create it early.
        return _selectFolderCommand ?? (_selectFolderCommand = new DelegateCommand(SelectFolderCommandExecute));
      }
    }

    private DelegateCommand _cancelCommand;
    public DelegateCommand CancelCommand
    {
      get
      {
        return _cancelCommand ?? (_cancelCommand = new DelegateCommand(CancelCommandExecute));
      }
    }

    private DelegateCommand _exportCommand;
    public DelegateCommand ExportCommand
    {
      get
      {
        return _exportCommand ?? (_exportCommand = new DelegateCommand(ExportCommandExecute, ExportCommandCanExecute));
      }
    }

    private DelegateCommand<TextCompositionEventArgs> _previewTextInputCommand;
    public DelegateCommand<TextCompositionEventArgs> PreviewTextInputCommand
    {
      get
      {
        return _previewTextInputCommand ?? (_previewTextInputCommand = new DelegateCommand<TextCompositionEventArgs>(PreviewTextInputCommandExecute));
      }
    }

    #endregion

    #region Private methods

    #region Init

    private void Init()
    {
      _localizator = new Localizator();
      _exportSettingsModel = new ExportSettingsModel();
      // Hands the model two callbacks: InitDialog, to switch the selection mode, and
      // RequestOverwriteMultiple, to ask what to do with files that already exist.
      _exportDialogModel = new ExportDialogModel {InitDialog = InitDialog, RequestOverwrite = RequestOverwriteMultiple};
      _loadExportParametersModel = new LoadExportParametersModel();
      SaveVisibilityViewModel = new SaveVisibilityViewModel();
      // Both child view models must exist before SelectedResize and SelectedFormat are assigned
      // below, because those setters call into them. Built with a 0×0 size, the resize model's
      // Actual Size and Dimensions modes set Width and Height to 0.
      ResizeImageViewModel = new ResizeImageViewModel(new System.Drawing.Size(0, 0));

      Resizes = _loadExportParametersModel.GetResizes();
      ColorSpaces = _loadExportParametersModel.GetColorSpaces();
      Formats = _loadExportParametersModel.GetFormats();
      Compressions = _loadExportParametersModel.GetCompressions();
      Depths = _loadExportParametersModel.GetDepths();
      Pixels = _loadExportParametersModel.GetPixels();

      // Null means there is no settings file or it could not be read, so the hard-coded defaults
      // are used.
      var settings = _exportSettingsModel.GetSettings();
      if (settings != null)
      {
        SetCurrentSettings(settings);
      }
      else
      {
        SetDefaultValues();
      }
      // Runs after the settings are applied. It replaces a saved folder that no longer exists and,
      // in Single mode, appends the file name.
      SetPathToFile();
    }

    private void InitDialog(ImageSelectionEnum imageSelectionMode)
    {
      // Returning early when the mode is unchanged keeps PathToFile, including any file name
      // already appended, as it is.
      if (ExportImageMode == imageSelectionMode)
      {
        return;
      }
      ExportImageMode = imageSelectionMode;
      SetPathToFile();
    }

    /// <summary>
    /// A Single-mode path with a file name appended is not a folder, so a later call resets it to
    /// the default before appending the name again. Appending the name directly relies on the
    /// normalized folder form.
    /// </summary>
    private void SetPathToFile()
    {
      if (!(Directory.Exists(PathToFile)))
      {
        PathToFile = GetDefaultPath();
      }

      PathToFile = PathHelper.GetNormalizedFolderPath(PathToFile);
      if (ExportImageMode == ImageSelectionEnum.Single)
      {
        PathToFile += _exportDialogModel.GetFileName();
      }
    }

    private string GetDefaultPath()
    {
      // Multi-image modes use the Exporter's default folder; Single mode asks the dialog model.
      if (ExportImageMode != ImageSelectionEnum.Single)
      {
        return Exporter.Instance.GetDefaultExportPath();
      }

      return _exportDialogModel.GetPathToFile();
    }

    private void SetDefaultValues()
    {
      PathToFile = GetDefaultPath();
      // FirstOrDefault gives null when a list lacks the literal. A null format or resize then
      // matches no case in SetFormat or SetResize.
      SelectedResize = Resizes.FirstOrDefault(p => p == "Actual Size");
      SelectedColorSpace = ColorSpaces.FirstOrDefault(p => p == "sRGB");
      SelectedFormat = Formats.FirstOrDefault(p => p == "JPEG");
      _extension = LoadExportParametersModel.GetDefaultExtensionByFormat(SelectedFormat);
      SelectedCompression = Compressions.FirstOrDefault(p => p == "LZW");
      SelectedDepth = Depths.FirstOrDefault(p => p == "24");
      SelectedPixel = Pixels.FirstOrDefault(p => p == "pixel/inch");

      // These defaults are 72 for resolution and 80 for JPEG quality. Resolution is kept as text
      // because it is bound to a text field.
      Resolution = "72";
      QualityJpg = 80;
    }
    #endregion

    private void SetFormat(string format)
    {
      _formatFilter = string.Empty;
      // A format not listed here leaves the visibility flags unchanged and the filter empty.
      // JPEG2000 reuses the JPEG layout, with quality shown. Photoshop and PDF reuse the PNG
      // layout, with no extra fields.
      switch (format)
      {
        case "JPEG":
          _saveVisibilityViewModel.SetJpegFormat();
          _formatFilter = string.Format("JPEG|{0}", GetExtensionsByType(ImageFileTypeEnum.JPEG));
          break;
        case "JPEG2000":
          _saveVisibilityViewModel.SetJpegFormat();
          _formatFilter = string.Format("JPEG2000|{0}", GetExtensionsByType(ImageFileTypeEnum.JPEG2000));
          break;
        case "PNG":
          _saveVisibilityViewModel.SetPngFormat();
          _formatFilter = string.Format("PNG|{0}", GetExtensionsByType(ImageFileTypeEnum.PNG));
          break;
        case "Photoshop":
          _saveVisibilityViewModel.SetPngFormat();
          _formatFilter = string.Format("Photoshop|{0}", GetExtensionsByType(ImageFileTypeEnum.PSD));
          break;
        case "PDF":
          _saveVisibilityViewModel.SetPngFormat();
          _formatFilter = "PDF|*.pdf";
          break;
        case "TIFF":
          _saveVisibilityViewModel.SetTiffFormat();
          _formatFilter = string.Format("TIFF|{0}", GetExtensionsByType(ImageFileTypeEnum.TIFF));
          break;
      }

      // This resets the extension to the format's default, discarding one taken from a file picked
      // earlier in the save dialog.
      _extension = LoadExportParametersModel.GetDefaultExtensionByFormat(format);

      ExportCommand.RaiseCanExecuteChanged();
    }

    private void SetResize(string resize)
    {
      // An unlisted resize name leaves the resize view model as it was, but the command is still
      // re-queried.
      switch (resize)
      {
        case "Actual Size":
          _resizeImageViewModel.SetActualSize();
          break;
        case "Long Edge":
          _resizeImageViewModel.SetLongEdge();
          break;
        case "Short Edge":
          _resizeImageViewModel.SetShortEdge();
          break;
        case "Dimensions":
          _resizeImageViewModel.SetDimensions();
          break;
      }
      ExportCommand.RaiseCanExecuteChanged();
    }
    
    private void SelectFolderCommandExecute()
    {
      // Single mode picks a file name; every other mode picks a folder.
      if (ExportImageMode == ImageSelectionEnum.Single)
      {
        SelectFileName();
        return;
      }
      SelectDirectory();
    }

    private void SelectFileName()
    {
      var fileDialog = new SaveFileDialog();
      if (Directory.Exists(Path.GetDirectoryName(PathToFile)))
      {
        fileDialog.InitialDirectory = Path.GetDirectoryName(PathToFile);
      }
      if (!string.IsNullOrEmpty(PathToFile))
      {
        fileDialog.FileName = Path.GetFileName(PathToFile);
      }
      fileDialog.Filter = _formatFilter;
      // Cancelling leaves PathToFile and _extension unchanged. For example, picking
      // "C:\out\photo.png" stores the normalized "C:\out" followed by "photo" in PathToFile and
      // ".png" in _extension, so the picked extension wins over the format default until SetFormat
      // runs again.
      if (fileDialog.ShowDialog() == DialogResult.OK)
      {
        var directoryName = Path.GetDirectoryName(fileDialog.FileName);

        directoryName = PathHelper.GetNormalizedFolderPath(directoryName);

        PathToFile = directoryName + Path.GetFileNameWithoutExtension(fileDialog.FileName);
        _extension = Path.GetExtension(fileDialog.FileName);
      }
    }

    private void SelectDirectory()
    {
      var folderDialog = new FolderBrowserDialog();
      if (folderDialog.ShowDialog() == DialogResult.OK)
      {
        // Stored as chosen, without normalization; GetExportSettings normalizes the path before
        // using it.
        PathToFile = folderDialog.SelectedPath;
      }
    }
    
    /// <summary>
    /// Joins the type's extensions into a filter pattern. If GetExtensions returned ".jpg" and
    /// ".jpeg", the result would be "*.jpg;*.jpeg". An empty list gives an empty string.
    /// </summary>
    private string GetExtensionsByType(ImageFileTypeEnum type)
    {
      var sb = new System.Text.StringBuilder();
      ImageFileTypes.GetExtensions(type).Aggregate(sb,
        (builder, extension) => builder.Length == 0 ? builder.Append(string.Format("*{0}", extension)) : builder.Append(";").Append(string.Format("*{0}", extension)));
      return sb.ToString();
    }
    
    private void CancelCommandExecute()
    {
      // Closes the dialog with false, without saving any settings.
      _exportDialogModel.CloseDialog(false);
    }

    private void ExportCommandExecute()
    {
      // The dialog is hidden before any export work or overwrite prompt runs. A mode outside the
      // three cases leaves it hidden with nothing exported.
      DialogContainer.ExportSettingDialog.HideDialog();

      switch (ExportImageMode)
      {
        case ImageSelectionEnum.All:
          ExportImages();
          break;
        case ImageSelectionEnum.Checked:
          ExportCheckedImages();
          break;
        case ImageSelectionEnum.Single:
          ExportSingleImage();
          break;
      }
    }

    private bool ExportCommandCanExecute()
    {
      // A single export needs the selected image's processed image; TIFF needs a whole-number
      // resolution.
      return (ExportImageMode != ImageSelectionEnum.Single || _exportDialogModel.CanExecuteExportImage())
        && (SelectedFormat != "TIFF" || int.TryParse(Resolution, out _));
    }

    private void ExportSingleImage()
    {
      var exportSettings = GetExportSettings();
      // Settings are saved before the overwrite question, so declining still keeps them. The full
      // name is PathToFile plus the extension, for example "...\photo" plus ".jpg".
      _exportSettingsModel.SaveSettings(exportSettings);
      var fullFileName = PathToFile + _extension;
      if (File.Exists(fullFileName) && !RequestOverwriteSingle())
      {
        _exportDialogModel.CloseDialog(false);
        return;
      }

      // The width and height are whatever the resize view model currently holds, including a stale
      // Width left over from Long Edge or Short Edge.
      _exportDialogModel.ExportImage(fullFileName, _resizeImageViewModel.Width, _resizeImageViewModel.Height, exportSettings);
      _exportDialogModel.CloseDialog(true);
    }

    private void ExportCheckedImages()
    {
      var exportSettings = GetExportSettings();
      _exportSettingsModel.SaveSettings(exportSettings);

      // Only the folder and the extension are passed on. Existing files are left to the model,
      // which holds the RequestOverwrite callback.
      _exportDialogModel.ExportCheckedImages(PathToFile, _extension, exportSettings);
      _exportDialogModel.CloseDialog(true);
    }

    private void ExportImages()
    {
      var exportSettings = GetExportSettings();
      _exportSettingsModel.SaveSettings(exportSettings);

      _exportDialogModel.ExportAllImages(PathToFile, _extension, exportSettings);
      _exportDialogModel.CloseDialog(true);
    }

    private bool RequestOverwriteSingle()
    {
      var message = _localizator.GetStringByKey("file_exist_message");
      var title = _localizator.GetStringByKey("overwrite_existing_file");
      var cancelText = _localizator.GetStringByKey("cancel");
      var yesText = _localizator.GetStringByKey("overwrite");

      // Only the Yes button, labelled overwrite, returns true. The No button is labelled cancel.
      return MessageDialogBox.Show(message, title, MessageBoxButton.YesNo, yesButtonText: yesText, noButtonText: cancelText, isSoundEnabled: true) == MessageBoxResult.Yes;
    }

    private ExistingFileAction RequestOverwriteMultiple()
    {
      var message = _localizator.GetStringByKey("files_exist_message");
      var title = _localizator.GetStringByKey("overwrite_existing_file");
      var renameText = _localizator.GetStringByKey("rename");
      var yesText = _localizator.GetStringByKey("overwrite");

      // Yes, labelled overwrite, maps to Overwrite. No, labelled rename, maps to Rename. Cancel or
      // any other result maps to Cancel.
      var messageBoxResult = MessageDialogBox.Show(message, title, MessageBoxButton.YesNoCancel, yesButtonText: yesText, noButtonText: renameText, isSoundEnabled: true);

      if (messageBoxResult == MessageBoxResult.Yes)
      {
        return ExistingFileAction.Overwrite;
      }

      if (messageBoxResult == MessageBoxResult.No)
      {
        return ExistingFileAction.Rename;
      }

      return ExistingFileAction.Cancel;
    }

    private ExportSettings GetExportSettings()
    {
      // In Single mode GetDirectoryName strips the file name. In folder mode the path is
      // normalized first, because GetDirectoryName removes only what follows the last separator:
      // "C:\out\" gives "C:\out", while "C:\out" would give "C:\".
      var pathToFile = ExportImageMode == ImageSelectionEnum.Single
                         ? PathToFile
                         : PathHelper.GetNormalizedFolderPath(PathToFile);

      return new ExportSettings
      {
        PathToFile = Path.GetDirectoryName(pathToFile),
        Resize = SelectedResize,
        ColorSpace = SelectedColorSpace,
        Format = SelectedFormat,
        Compression = SelectedCompression,
        Depth = SelectedDepth,
        Pixel = SelectedPixel,
        QualityJpg = QualityJpg,
        // Only TIFF uses the resolution, and only TIFF shows it; a blank or pasted non-number left
        // in the hidden field gives 0.
        Resolution = int.TryParse(Resolution, out var resolution) ? resolution : 0,
      };
    }

    private void SetCurrentSettings(ExportSettings settings)
    {
      // The saved PathToFile is always a folder; SetPathToFile in Init appends the file name
      // afterwards in Single mode. Assignment order matters, because the resize and format setters
      // call into the child view models.
      PathToFile = settings.PathToFile;
      SelectedResize = settings.Resize;
      SelectedColorSpace = settings.ColorSpace;
      SelectedFormat = settings.Format;
      _extension = LoadExportParametersModel.GetDefaultExtensionByFormat(SelectedFormat);
      SelectedCompression = settings.Compression;
      SelectedDepth = settings.Depth;
      SelectedPixel = settings.Pixel;
      QualityJpg = settings.QualityJpg;
      // A saved 0, the fallback for non-numeric input, comes back as the text "0", so TIFF export
      // remains enabled.
      Resolution = settings.Resolution.ToString();
    }
    
    /// <summary>
    /// Returns true when the text contains no character outside 0–9. Thus "7" and the empty string
    /// pass, while "7a" and "-" fail.
    /// </summary>
    private static bool IsTextNumeric(string str)
    {
      var reg = new Regex("[^0-9]");
      return !reg.IsMatch(str);
    }

    private void PreviewTextInputCommandExecute(TextCompositionEventArgs args)
    {
      // Setting Handled to true blocks a typed character that is not a digit.
      args.Handled = !IsTextNumeric(args.Text);
    }

    #endregion
  }
}
