/*
 * Holds inspector-set web view demo inputs: URL schemes, a URL, an HTML string, JavaScript and an
 * evaluation string; it adds no methods.
 */
using UnityEngine;

namespace VoxelBusters.NativePlugins.Demo
{
    public class WebViewDemo : NPDisabledFeatureDemo
    {
        #region Fields

        /// <summary>
        /// Starts with three schemes, which the inspector can replace.
        /// </summary>
        [SerializeField]
        private string[]    m_schemeList		= new string[]{"unity", "mailto", "tel"};

        [SerializeField]
        private string      m_url;

        [SerializeField]
        [Multiline(6)]
        private string      m_HTMLString;

        [SerializeField]
        private string      m_javaScript;

        [SerializeField]
        private string      m_evalString;
        #endregion
    }
}
