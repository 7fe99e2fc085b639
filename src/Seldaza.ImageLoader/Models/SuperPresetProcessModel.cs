/*
 * Applies a SuperPreset to a MiplData image. StartProcessing creates the processor, sets the
 * default image layer and creates the global effect. It then hands off to
 * ProcessingLayersWithEffect, which picks an XML resource from the image's EXIF data and copies
 * each enabled adjustment layer's parameters into EffectParam arrays. Those arrays are set on the
 * mipl by layer name, and processing then starts at the given image height. The token is checked
 * between steps, so cancellation throws OperationCanceledException and stops the sequence before
 * the next call.
 */
using System.Collections.Generic;
using Seldaza.ImageLoader.DataModels;
using Seldaza.ImageLoader.Helpers;
using MiplProxy;
using System.Threading;

namespace Seldaza.ImageLoader.Models
{
    class SuperPresetProcessModel
    {
        XMLReaderHelper _readerXMLHelper;

        CalculateSuperPresetValueHelper _calculateSuperPresetValueHelper;

        #region Ctor

        public SuperPresetProcessModel() {
            Init();
        }

        #endregion

        #region Private
        /// <summary>
        /// Creates both helpers; the processing methods use these fields without null checks, so
        /// the constructor must call this first.
        /// </summary>
        void Init()
        {
            _readerXMLHelper = new XMLReaderHelper();
            _calculateSuperPresetValueHelper = new CalculateSuperPresetValueHelper();
        }

        /// <summary>
        /// Steps run in a fixed order, each after a cancellation check. Cancelling partway leaves
        /// the mipl partly set up, and nothing here undoes the earlier steps.
        /// </summary>
        public void StartProcessing(MiplData mipl, int imageHeight, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            mipl.CreateProcessor();
            
            cancellationToken.ThrowIfCancellationRequested();
            mipl.SetDefaultImageLayer();

            cancellationToken.ThrowIfCancellationRequested();
            mipl.CreateGlobalEffect();
            
            cancellationToken.ThrowIfCancellationRequested();
            ProcessingLayersWithEffect(mipl, imageHeight, cancellationToken);
        }

        void ProcessingLayersWithEffect(MiplData mipl, int imageHeight, CancellationToken cancellationToken)
        {
            string fileName = GetSuperPresetFileName(mipl);
            IEnumerable<AdjustmentLayer> adjustmentLayers = _readerXMLHelper.GetAdjustmentLayersFromResource(fileName);

            foreach (AdjustmentLayer layer in adjustmentLayers)
            {
                // Layers with IsUse false are skipped, so none of their parameters reach the mipl.
                if (!layer.IsUse) {
                    continue;
                }

                // The array has one slot per entry in ParamsList, so index i maps one to one. A
                // missing MaxValue or MinValue becomes 0.0f. For example, MinValue null and
                // MaxValue 2.5 give MinValue 0 and MaxValue 2.5f.
                EffectParam[] effectParams = new EffectParam[layer.ParamsList.Count];
                for (int i = 0; i < layer.ParamsList.Count; i++){
                    EffectParam param = new EffectParam
                    {
                        Name = layer.ParamsList[i].Name,
                        MaxValue = layer.ParamsList[i].MaxValue.HasValue ? (float)layer.ParamsList[i].MaxValue.Value : 0.0f,
                        MinValue = layer.ParamsList[i].MinValue.HasValue ? (float)layer.ParamsList[i].MinValue.Value : 0.0f,
                        Value = (float)layer.ParamsList[i].Value,
                        DefaultValue = (float)layer.ParamsList[i].DefaultValue
                    };
                    
                    effectParams[i] = param;
                }

                // Cancellation is checked once per enabled layer, before its parameters are
                // applied.
                cancellationToken.ThrowIfCancellationRequested();
                mipl.SetEffectParams(layer.Name, effectParams);
            }

            // Processing starts only after every enabled layer's parameters are set. The check
            // that follows can still throw after processing has finished.
            mipl.StartProcessing(imageHeight);
            cancellationToken.ThrowIfCancellationRequested();
        }

        /// <summary>
        /// Throws ApplicationException when the EXIF data is null or no file name comes from it, so
        /// layers are never read without a preset.
        /// </summary>
        string GetSuperPresetFileName(MiplData mipl)
        {
            ExifDataProxy exif = mipl.GetExifData();

            if (exif == null)
            {
                throw new System.ApplicationException("Cannot find SuperPreset as EXIF data is empty.");
            }

            string fileName = XMLReaderHelper.GetSuperPresetFileName(exif);

            if (string.IsNullOrEmpty(fileName))
            {
                throw new System.ApplicationException("Cannot find SuperPresetFileName.");
            }

            return fileName;
        }

        #endregion
    }
}
