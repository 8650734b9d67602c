/*
 * Process-wide table from plugin display names to plugin instances, built once when the static
 * Instance field is initialized; the private constructor hands its dictionary to PluginWatcher for
 * a fixed list of DLL files, and callers then look plugins up by name or take them all.
 */
using System;
using System.Collections.Generic;

namespace Zalbemex.SqlProfiler.Plugin.Framework
{
    /// <summary>
    /// class PluginRegistry
    /// <para>名称解決テーブル</para>
    /// </summary>
    public sealed class PluginRegistry
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        private PluginRegistry()
        {
            StubLoad();
        }

        /// <summary>
        /// スタブ情報
        /// </summary>
        private Dictionary<string, IPlugin> plugins = new Dictionary<string, IPlugin>();

        /// <summary>
        /// スタブを読み込む
        /// </summary>
        private void StubLoad()
        {
            // プラグイン監視サービス
            PluginWatcher watcher = new PluginWatcher();

            // A file that fails to load is skipped, but a duplicate display name makes
            // Dictionary.Add throw during type initialization.
            watcher.LoadPlugin("Plugin_WhatServerWait.dll", this.plugins);
            watcher.LoadPlugin("Plugin_HowMuchMemory.dll", this.plugins);
            watcher.LoadPlugin("Plugin_Fragmentation.dll", this.plugins);
            watcher.LoadPlugin("Plugin_CacheTopList.dll", this.plugins);
            watcher.LoadPlugin("Plugin_IncorrectRenamedProc.dll", this.plugins);
            watcher.LoadPlugin("Plugin_LockLogger.dll", this.plugins);
        }

        /// <summary>
        /// プラグイン名から、プラグインを取得する
        /// </summary>
        public IPlugin this[string name]
        {
            // Keys are display names, not file names; an unknown name throws KeyNotFoundException.
            get { return this.plugins[name]; }
        }

        /// <summary>
        /// プラグイン一覧を取得する
        /// </summary>
        public IPlugin[] Plugins
        {
            get 
            {
                // Returns a new array on each call, so callers cannot change the registry through
                // it.
                IPlugin[] items = new IPlugin[this.plugins.Values.Count];

                this.plugins.Values.CopyTo(items, 0);

                return items;
            }
        }

        /// <summary>
        /// シングルトンインスタンス
        /// </summary>
        public static PluginRegistry Instance = new PluginRegistry();
    }
}
