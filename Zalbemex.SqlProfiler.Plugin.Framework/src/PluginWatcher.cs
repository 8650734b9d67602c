/*
 * Loads plugin assemblies by reflection: LoadPlugin opens one DLL from the application base
 * directory, finds an exported type implementing IPlugin, creates an instance and adds it to the
 * caller's dictionary keyed by DisplayName, while ReadAssemlyList loads every top-level DLL in a
 * folder and reads its PluginAttribute.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Zalbemex.SqlProfiler.Plugin.Framework
{
    /// <summary>
    /// class PluginWatcher
    /// </summary>
    public sealed class PluginWatcher
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PluginWatcher()
        {
            // Uses the base directory of the application domain, not the process working
            // directory.
            this.currentPath = AppDomain.CurrentDomain.BaseDirectory;
        }

        /// <summary>
        /// 現在パス
        /// </summary>
        private string currentPath = string.Empty;

        /// <summary>
        /// 検索パターン
        /// </summary>
        private const string searchPattern = "*.dll";

        /// <summary>
        /// アプリケーション領域
        /// </summary>
        private const string appDomainName = "Temp";

        public void LoadPlugin(string pluginName, Dictionary<string, IPlugin> plugins)
        {
            Type targetType = null;
            Assembly pluginAssembly = null;

            try
            {
                pluginAssembly = Assembly.LoadFrom(Path.Combine(this.currentPath, pluginName));
            }
            catch
            {
                // Any load failure, such as a missing file or an invalid image, leaves the
                // dictionary unchanged.
                return;
            }
            
			// アセンブリに属す型を取得する
            Type[] types = pluginAssembly.GetExportedTypes();

			// 型のインターフェースを取得する
            foreach (Type type in types)
            {
                Type[] interfaces = type.GetInterfaces();

                foreach (Type item in interfaces)
                {
                    if (item == typeof(IPlugin))
                	{
                	    // ターゲットとなる型を確保する
                        targetType = type;
                	
                        // The break leaves only the interface loop; the outer loop keeps going, so
                        // when several types match, the last one wins.
                        break;
                	}
                }
            }
            
            if (targetType != null)
            {
                IPlugin plugin = Activator.CreateInstance(targetType) as IPlugin;
                // Dictionary.Add throws ArgumentException when another plugin already uses this
                // DisplayName.
                plugins.Add(plugin.DisplayName, plugin);
            }
        }

        /// <summary>
        /// アセンブリリストを読み込み
        /// </summary>
        /// <param name="fullPath">フルパス</param>
        public void ReadAssemlyList(string fullPath)
        {
            // カレント配下のファイルを取得する
            string[] plugindlls = 
                Directory.GetFiles(fullPath, searchPattern, SearchOption.TopDirectoryOnly);

            // Unlike in LoadPlugin, load errors here propagate to the caller.
            foreach (string pluginName in plugindlls)
            {
                // プラグイン情報を取得する
                Assembly pluginAssembly = Assembly.LoadFrom(Path.Combine(fullPath, pluginName));

                // カスタム属性を取得する
                object[] atts = pluginAssembly.GetCustomAttributes(typeof(PluginAttribute), true);
                
                if (atts.Length != 0)
                {
                }
            }
        }
    }
}
