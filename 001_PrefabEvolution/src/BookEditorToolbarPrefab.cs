/*
 * Static access to containers built from containerPrefab; Awake must set the instance before
 * CreateContainer is called.
 */
using UnityEngine;

public class BookEditorToolbarPrefab : MonoBehaviour
{
    static BookEditorToolbarPrefab instance;

    public Transform containerPrefab;

    public static UIWidget CreateContainer()
    {
        return TransformSupplier.InstantiateAndSetParent<UIWidget>(instance.containerPrefab, true);
    }

    void Awake()
    {
        instance = this;
    }
}
