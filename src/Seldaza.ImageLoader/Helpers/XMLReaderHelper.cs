/*
 * Builds adjustment layers with default, minimum and maximum parameter values from an XML resource
 * embedded in this assembly. GetSuperPresetFileName picks a resource name from EXIF flags.
 * GetAdjustmentLayersFromResource loads that resource and flattens three keyed sections into
 * name-to-text dictionaries. It then creates layers from the defaults and fills in their bounds.
 * Parameter keys have the form layer_param, and a parse error is shown through the shared message
 * box while the partial result is still returned.
 */
using MiplProxy;
using Seldaza.ImageLoader.DataModels;
using Seldaza.MessageDialog;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Seldaza.ImageLoader.Helpers
{
    public class XMLReaderHelper
    {
        #region Private fields

        private readonly MessageBoxWorker _messageBoxWorker;

        #endregion

        public XMLReaderHelper()
        {
            _messageBoxWorker = MessageBoxWorker.Instance;
        }

        #region Public Methods

        /// <summary>
        /// Checks run in order, so a raw file that is also flagged TIFF or Apple gets the raw name,
        /// and anything unflagged falls back to the last name.
        /// </summary>
        public static string GetSuperPresetFileName(ExifDataProxy exifData)
        {
            if (exifData.IsRaw)
                return "NV_raw_dev_f";
            if (exifData.IsTiff)
                return "NV_tiff_dev_f";

            if (exifData.IsApplePhoto)
                return "NV_jpg_mobile_dev_f";

            return "NV_jpg_dev_f";
        }
        public List<AdjustmentLayer> GetAdjustmentLayersFromResource(string fileName)
        {
            using var stream = GetStreamReader(fileName);
            var doc = XDocument.Load(stream);

            var adjustmentLayersDefaultValuesDictionary = ParseDocument(doc, "MPSPresetDefParamsKey");
            var adjustmentLayersMinValuesDictionary = ParseDocument(doc, "MPSPresetMinParamsKey");
            var adjustmentLayersMaxValuesDictionary = ParseDocument(doc, "MPSPresetMaxParamsKey");


            // Defaults must come first, because the min and max passes only update parameters that
            // CreateLayers already created, so a bound without a default is dropped.
            var result = CreateLayers(adjustmentLayersDefaultValuesDictionary);
            SetMinValues(result, adjustmentLayersMinValuesDictionary);
            SetMaxValues(result, adjustmentLayersMaxValuesDictionary);

            return result;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Splits each key on underscores; e.g. 'A_B' adds parameter B to layer A, reusing the
        /// layer if an earlier key created it, while a key with no underscore or more than one is
        /// skipped. Value and DefaultValue both start at the parsed default.
        /// </summary>
        private List<AdjustmentLayer> CreateLayers(Dictionary<string, string> dictionary)
        {
            var result = new List<AdjustmentLayer>();

            try
            {

                foreach (var keyValuePair in dictionary)
                {
                    var names = keyValuePair.Key.Split('_');
                    if (names.Length != 2)
                    {
                        continue;
                    }

                    var layer = result.Where(x => x.Name == names[0]).FirstOrDefault();
                    if (layer == null)
                    {
                        layer = new AdjustmentLayer()
                        {
                            Name = names[0],
                            IsUse = true,
                            ParamsList = new List<EffectParam>()
                        };
                        result.Add(layer);
                    }

                    // Invariant culture means a dot decimal separator; a parse failure leaves the
                    // loop but keeps the layers and parameters added so far.
                    var defaultValue = Double.Parse(keyValuePair.Value, CultureInfo.InvariantCulture);

                    var param = new EffectParam()
                    {
                        Name = names[1],
                        DefaultValue = defaultValue,
                        Value = defaultValue,
                    };

                    layer.ParamsList.Add(param);
                }
            }
            catch (Exception e)
            {
                _messageBoxWorker.ShowMessage("Error parsing default values. Error:" + e.Message);
            }

            return result;
        }

        /// <summary>
        /// Matches layer and parameter by name, with the first match winning, and ignores keys that
        /// match nothing; an exception stops the remaining entries but keeps values already set.
        /// SetMaxValues works the same way for MaxValue.
        /// </summary>
        private void SetMinValues(List<AdjustmentLayer> list, Dictionary<string, string> dictionary)
        {
            try
            {

                foreach (var keyValuePair in dictionary)
                {
                    var names = keyValuePair.Key.Split('_');
                    if (names.Length != 2)
                    {
                        continue;
                    }

                    var layer = list.Where(x => x.Name == names[0]).FirstOrDefault();
                    if(layer == null)
                    {
                        continue;
                    }

                    var param = layer.ParamsList.Where(x => x.Name == names[1]).FirstOrDefault();
                    if(param == null)
                    {
                        continue;
                    }

                    param.MinValue = double.Parse(keyValuePair.Value, CultureInfo.InvariantCulture);
                }
            }
        catch (Exception e)
        {
                _messageBoxWorker.ShowMessage("Error parsing min values. Error:" + e.Message);
        }
    }
    private void SetMaxValues(List<AdjustmentLayer> list, Dictionary<string, string> dictionary)
    {
            try
            {

                foreach (var keyValuePair in dictionary)
                {
                    var names = keyValuePair.Key.Split('_');
                    if (names.Length != 2)
                    {
                        continue;
                    }

                    var layer = list.Where(x => x.Name == names[0]).FirstOrDefault();
                    if (layer == null)
                    {
                        continue;
                    }

                    var param = layer.ParamsList.Where(x => x.Name == names[1]).FirstOrDefault();
                    if (param == null)
                    {
                        continue;
                    }

                    param.MaxValue = double.Parse(keyValuePair.Value, CultureInfo.InvariantCulture);
                }
            }
            catch (Exception e)
            {
                _messageBoxWorker.ShowMessage("Error parsing max values. Error:" + e.Message);
            }
        }
    /// <summary>
    /// Expects dict elements where each key element is paired by position with the next non-key
    /// sibling. It finds the key whose text equals keyWord, reparses that value's markup and turns
    /// the value's own key/value children into a dictionary; e.g.
    /// &lt;key&gt;A_B&lt;/key&gt;&lt;real&gt;1.5&lt;/real&gt; yields A_B mapped to "1.5".
    /// </summary>
    private Dictionary<string, string> ParseDocument(XDocument xdocument, string keyWord)
    {
            try
            {

                return XDocument.Parse(xdocument.Descendants("dict")
                    .SelectMany(d => d.Elements("key")
                    .Zip(d.Elements().Where(e => e.Name != "key"), (k, v) => new { Key = k, Value = v }))
                    .Where(x => x.Key.Value == keyWord).FirstOrDefault().Value.ToString()).Elements()
                    .SelectMany(d => d.Elements("key")
                        .Zip(d.Elements().Where(e => e.Name != "key"),
                            (k, v) => new { Key = k, Value = v })).ToDictionary(i => i.Key.Value, i => i.Value.Value);
            }
            catch (Exception e)
            {
                // A missing keyword or a duplicate key lands here, and the method then returns
                // null.
                _messageBoxWorker.ShowMessage("Error parsing keyWord " + keyWord + ". Error:" + e.Message);
            }
            return null;
        }

    /// <summary>
    /// The resource name is the assembly's simple name, then ".Data.", then fileName;
    /// GetManifestResourceStream returns null when no such resource exists.
    /// </summary>
    private Stream GetStreamReader(string fileName)
    {
        Assembly assembly = Assembly.GetExecutingAssembly();
        String name = assembly.GetName().Name + ".Data." + fileName;
        return assembly.GetManifestResourceStream(name);
    }

        #endregion

    }
}
