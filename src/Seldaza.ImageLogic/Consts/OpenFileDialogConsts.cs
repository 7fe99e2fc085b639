namespace Seldaza.ImageLogic.Consts
{
    /// <summary>
    /// Constants file 
    /// </summary>
    public class OpenFileDialogConsts
    {
        /// <summary>
        /// Extension in single filter
        /// </summary>
        public const string ExtensionInFilterSeparator = ";";
        /// <summary>
        /// Name and extensions in multi filter
        /// </summary>
        public const string FilterInMultiFilterSeparator = "|";
        /// <summary>
        /// Extension in single filter template 
        /// </summary>
        public const string SingleExtensionInFilterTemplate = "*{0}";
        /// <summary>
        /// Single filter template
        /// </summary>
        public const string SingleFilterTemplate = "{0} ({1})|{1}";
        /// <summary>
        /// Single filter extension list template
        /// </summary>
        public const string SingleFilterExtensionListTemplate = "{0}|{1}";
    }
}
