/*
 * Assembly-level attribute that labels a plugin assembly with a name, a PluginTypes value and a
 * version string; PluginWatcher.ReadAssemlyList reads it back through GetCustomAttributes when
 * scanning a folder.
 */
using System;

namespace Zalbemex.SqlProfiler.Plugin.Framework
{
    /// <summary>
    /// class PluginAttribute
    /// </summary>
    [Serializable, AttributeUsage(AttributeTargets.Assembly)]
    public sealed class PluginAttribute : Attribute
    {
        string name = String.Empty;
        PluginTypes type = PluginTypes.None;
        string version = String.Empty;

        /// <summary>
        /// 初期化する
        /// </summary>
        public PluginAttribute(string name, PluginTypes type, string version)
        {
            // 初期化
            this.name = name;
            // The constructor always replaces the field defaults, so a null argument passes
            // through to the getters unchanged.
            this.type = type;
            this.version = version;
        }

        /// <summary>
        /// プラグイン名を取得する
        /// </summary>
        public string Name
        {
            get { return this.name; }
        }

        /// <summary>
        /// プラグインタイプを取得する
        /// </summary>
        public PluginTypes Type
        {
            get { return this.type; }
        }

        /// <summary>
        /// バージョン情報を取得する
        /// </summary>
        public string Version
        {
            get { return this.version; }
        }
    }
}
