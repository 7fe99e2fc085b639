// Stand-in for the native image engine (stubs/Mipl): the native type names that
// src/MiplProxy/Module1.cs declares its imports with, as empty types. Nothing calls those
// imports; the names only let Module1.cs compile.
#pragma warning disable IDE1006

namespace d { public struct Progress { } }

namespace boost { public struct di { } }

namespace tbb { public struct captured_exception { } }

namespace std
{
    public struct bg { } public struct bp { } public struct bq { } public struct cf { } public struct ch { }
    public struct cj { } public struct ea { } public struct ee { } public struct ej { } public struct eq { }
    public struct er { } public struct et { } public struct eu { } public struct ex { } public struct ey { }
    /// <summary>
    /// ios_base here is an empty struct, unlike the C++ standard library's std::ios_base, which
    /// holds a stream's format flags, precision and state.
    /// </summary>
    public struct fi { } public struct fk { } public struct hf { } public struct ios_base { } public struct ki { }
    public struct kj { } public struct ob { } public struct pd { }
}

namespace mipl
{
    public struct AdjustmentLayer { } public struct BaseLayer { } public struct CropDescription { }
    public struct Effect { } public struct EffectFactory { } public struct Image { } public struct ImageLayer { }
    public struct ImageMetadata { } public struct ImageProcessor { } public struct ImageProcessorComputeUnit { }
    public struct ImageReaderWin { } public struct Parameter { } public struct el { }
    public enum ImageDataColorProfileType { } public enum ImageDataType { } public enum InterpolationType { }
    public enum bw { } public enum ci { } public enum co { }
}

namespace Exiv2
{
    public struct DataBuf { } public struct Value { }
    public enum ByteOrder { } public enum TypeId { }
}

public struct __std_exception_data { }
public struct _s__ThrowInfo { }
public struct _EXCEPTION_POINTERS { }
