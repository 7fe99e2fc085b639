/*
 * Holds three visibility flags for the format-specific export fields. Each Set method assigns all
 * three flags, so switching formats never leaves a stale one. JPEG shows quality only, PNG shows
 * none, and TIFF shows compression and resolution. Setters notify only when a value changes.
 */
using Common.MVVM;

namespace Seldaza.ExportDialog.ViewModels
{
  public class SaveVisibilityViewModel : ObservableItem
  {
    private bool _qualityIsVisible;
    public bool QualityIsVisible
    {
      get
      {
        return _qualityIsVisible;
      }
      set
      {
        if (_qualityIsVisible != value)
        {
          _qualityIsVisible = value;
          RaisePropertyChanged(() => QualityIsVisible);
        }
      }
    }

    private bool _compressionIsVisible;
    public bool CompressionIsVisible
    {
      get
      {
        return _compressionIsVisible;
      }
      set
      {
        if (_compressionIsVisible != value)
        {
          _compressionIsVisible = value;
          RaisePropertyChanged(() => CompressionIsVisible);
        }
      }
    }

    private bool _resolutionIsVisible;
    public bool ResolutionIsVisible
    {
      get
      {
        return _resolutionIsVisible;
      }
      set
      {
        if (_resolutionIsVisible != value)
        {
          _resolutionIsVisible = value;
          RaisePropertyChanged(() => ResolutionIsVisible);
        }
      }
    }

    public void SetJpegFormat()
    {
      QualityIsVisible = true;
      CompressionIsVisible = false;
      ResolutionIsVisible = false;
    }

    public void SetPngFormat()
    {
      QualityIsVisible = false;
      CompressionIsVisible = false;
      ResolutionIsVisible = false;
    }

    public void SetTiffFormat()
    {
      QualityIsVisible = false;
      CompressionIsVisible = true;
      ResolutionIsVisible = true;
    }
  }
}
