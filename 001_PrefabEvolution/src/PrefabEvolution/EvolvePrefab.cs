namespace PrefabEvolution {
    using UnityEngine;
    using Object = UnityEngine.Object;

    [AddComponentMenu("")]
    public class EvolvePrefab : PEPrefabScript {
        /// <summary>
        /// Application.isEditor is also true in editor play mode. Because of that, the prefab data
        /// is dropped only in a built player.
        /// </summary>
        void Awake () {
            if (Application.isEditor) {
                // Still in Editor
                return;
            }

            // The Editor stuff is stripped away in the built game, but the data is untouched.
            // The serialized data is useless without a lot of processing before use, so we should make sure we stop holding it at first opportunity.
            Links = null;
            Modifications = null;
        }

        [ContextMenu("HideInternals")]
        void HideInternals () {
            SetHideInternalObjects(true);
        }

        [ContextMenu("ShowInternals")]
        void ShowInternals () {
            SetHideInternalObjects(false);
        }
    }
}
