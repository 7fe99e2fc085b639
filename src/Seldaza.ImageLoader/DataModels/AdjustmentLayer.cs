/*
 * A named layer holding a list of effect parameters and an in-use flag.
 */
using System.Collections.Generic;

namespace Seldaza.ImageLoader.DataModels
{
    public class AdjustmentLayer
    {
        public string Name { get; set; }

        public bool IsUse { get; set; }

        public List<EffectParam> ParamsList { get; set; }
    }
}
