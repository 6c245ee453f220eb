// Stand-in for LabelHtml.Forms.Plugin's Android initializer.
namespace LabelHtml.Forms.Plugin.Droid
{
    public static class HtmlLabelRenderer
    {
        /// <summary>Called at start-up so the plug-in's assembly is loaded; no HtmlLabel is used, so nothing is registered.</summary>
        public static void Initialize()
        {
        }
    }
}
