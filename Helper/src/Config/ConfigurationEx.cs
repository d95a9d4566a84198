/*
 * Walks and addresses a tree of configurations through backslash-separated paths of node names.
 * Traverse hands each configuration and item to a visitor, and the path helpers turn nodes into
 * paths and paths back into items.
 */
using System;

namespace Helper.Config {
	public class ConfigurationEx {

        private Configuration _configuration;

        public ConfigurationEx(Configuration configuration) {
            _configuration = configuration;
        }

        public void Traverse(IVisitor visitor) {
            Traverse(visitor, _configuration);
        }

        /// <summary>
        /// Depth-first pre-order: a configuration is visited before its own items, and its items
        /// before any subconfiguration.
        /// </summary>
        private void Traverse(IVisitor visitor, Configuration configuration) {
            visitor.Visit(configuration);
            foreach (var configItem in configuration) {
                visitor.Visit(configItem);
            }
            foreach (var config in configuration.GetSubConfigurations()) {
                Traverse(visitor, config);
            }
        }

        /// <summary>
        /// An item whose parent is not a Configuration returns just its own name.
        /// </summary>
        public static string GetTreePath(ConfigItem configItem) {
            var pc = configItem.Parent as Configuration;
            if (pc != null) {
                return GetTreePath(pc) + "\\" + configItem.Name;
            }
            return configItem.Name;
        }

        /// <summary>
        /// Climbs parents to the root, prepending each name, so child B under root A yields A\B.
        /// </summary>
        public static string GetTreePath(Configuration configuration) {
            string result = string.Empty;                      
            do {
                result = string.IsNullOrEmpty(result)? configuration.Name: configuration.Name + "\\" + result;
                configuration = configuration.Parent;                
            } while(configuration != null);
            return result;
        }

        /// <summary>
        /// Splits at the last backslash: without one the whole path is an item of the root;
        /// otherwise the part before it is resolved as a subconfiguration and the rest is the item
        /// name.
        /// </summary>
        public ConfigItem GetConfigItem(string treePath) {
            int index = treePath.LastIndexOf('\\');
            if (index == -1) {
                return _configuration.GetItemByName(treePath, true);
            }
            string configPath = treePath.Substring(0, index);
            var configuration = _configuration.GetSubConfigurationFromTree(configPath);
            string itemName = treePath.Substring(index + 1);
            return configuration.GetItemByName(itemName, true);
        }
    }
}
