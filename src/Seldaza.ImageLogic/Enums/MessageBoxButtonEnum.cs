/*
 * The button choice for MessageBoxInfo. Ok is zero and TryAgain is one.
 */
using System;

namespace Seldaza.ImageLogic.Enums
{

    [Flags]
    public enum MessageBoxButtonEnum
    {
        Ok,
        TryAgain,

    }
}
