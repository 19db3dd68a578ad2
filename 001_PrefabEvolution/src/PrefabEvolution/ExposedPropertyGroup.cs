/*
 * Keeps a property group's expanded flag per Id in a static dictionary shared by all instances, so
 * the fold state outlives a single object. The getter reads the dictionary once and caches the
 * result; the setter writes changes back.
 */
namespace PrefabEvolution {
    using UnityEngine;
    using System.Collections.Generic;
    using Object = UnityEngine.Object;

    [System.Serializable]
    public class ExposedPropertyGroup : BaseExposedData {
        static public Dictionary<int, bool> expandedDict = new Dictionary<int, bool>();

        bool expandedLoaded = false;
        bool expanded = true;
        public bool Expanded {
            get {
                if (!expandedLoaded) {
                    // TryGetValue sets expanded to false when the Id is absent, so a group with no
                    // entry reads as collapsed despite the field's true initializer.
                    expandedDict.TryGetValue(Id, out expanded);
                    expandedLoaded = true;
                }
                return expanded;
            }
            set {
                if (value == expanded) {
                    return;
                }
                // The added entry is overwritten at once by the indexer assignment below.
                if (!expandedDict.ContainsKey(Id)) {
                    expandedDict.Add(Id, true);
                }

                expandedDict[Id] = value;

                expanded = value;
            }
        }
    }
}
