/*
 * Computes the target width and height for each resize mode from an original size fixed at
 * construction. It also sets which size fields are visible and editable. Each Set method sets the
 * flags first and then the sizes. Property setters notify only when a value actually changes.
 */
using System.Drawing;
using Common.MVVM;

namespace Seldaza.ExportDialog.ViewModels
{
  public class ResizeImageViewModel : ObservableItem
  {
    private readonly int _widthOriginal;

    private readonly int _heightOriginal;

    public ResizeImageViewModel(Size imageSize)
    {
      _widthOriginal = imageSize.Width;
      _heightOriginal = imageSize.Height;
    }

    private int _width;
    public int Width
    {
      get
      {
        return _width;
      }
      set
      {
        if (_width != value)
        {
          _width = value;
          RaisePropertyChanged(() => Width);
        }
      }
    }

    private int _height;
    public int Height
    {
      get
      {
        return _height;
      }
      set
      {
        if (_height != value)
        {
          _height = value;
          RaisePropertyChanged(() => Height);
        }
      }
    }

    private bool _sizesIsReadOnly;
    public bool SizesIsReadOnly
    {
      get
      {
        return _sizesIsReadOnly;
      }
      set
      {
        if (_sizesIsReadOnly != value)
        {
          _sizesIsReadOnly = value;
          RaisePropertyChanged(() => SizesIsReadOnly);
        }
      }
    }

    private bool _widthIsVisible;
    public bool WidthIsVisible
    {
      get
      {
        return _widthIsVisible;
      }
      set
      {
        if (_widthIsVisible != value)
        {
          _widthIsVisible = value;
          RaisePropertyChanged(() => WidthIsVisible);
        }
      }
    }

    private bool _heightIsVisible;
    public bool HeightIsVisible
    {
      get
      {
        return _heightIsVisible;
      }
      set
      {
        if (_heightIsVisible != value)
        {
          _heightIsVisible = value;
          RaisePropertyChanged(() => HeightIsVisible);
        }
      }
    }

    public void SetActualSize()
    {
      SizesIsReadOnly = true;
      WidthIsVisible = true;
      HeightIsVisible = true;
      Width = _widthOriginal;
      Height = _heightOriginal;
    }

    /// <summary>
    /// Only Height is shown, and it holds the larger original dimension: 4000×3000 gives 4000, and
    /// 3000×4000 gives 4000. Width keeps its previous value.
    /// </summary>
    public void SetLongEdge()
    {
      SizesIsReadOnly = false;
      WidthIsVisible = false;
      HeightIsVisible = true;

      if (_widthOriginal > _heightOriginal)
      {
        Height = _widthOriginal;
        return;
      }

      Height = _heightOriginal;
    }

    /// <summary>
    /// This takes the smaller original dimension into Height: 4000×3000 gives 3000. Equal sides
    /// take the height. Width keeps its previous value.
    /// </summary>
    public void SetShortEdge()
    {
      SizesIsReadOnly = false;
      WidthIsVisible = false;
      HeightIsVisible = true;
      if (_widthOriginal < _heightOriginal)
      {
        Height = _widthOriginal;
        return;
      }

      Height = _heightOriginal;
    }

    /// <summary>
    /// Same sizes as Actual Size, but both fields are editable, so the user can type other values.
    /// </summary>
    public void SetDimensions()
    {
      SizesIsReadOnly = false;
      WidthIsVisible = true;
      HeightIsVisible = true;
      Width = _widthOriginal;
      Height = _heightOriginal;
    }

  }
}
