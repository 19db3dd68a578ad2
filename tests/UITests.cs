using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UITests : StandIn
{
	[Fact]
	public void PrefabLoadsAsAnAssetAndItsCopyPointsAtItsOwnParts()
	{
		GameObject prefab = ResourceSupplier.LoadGameObject("CoreUITermText");
		Assert.Equal("CoreUITermText", prefab.name);
		Assert.Same(prefab, Resources.Load<GameObject>("CoreUITermText"));
		Assert.Null(GameObject.Find("CoreUITermText"));
		Assert.Null(ResourceSupplier.LoadGameObject("NoSuchPrefab"));

		CoreUITextSetter setter = CoreUISupplier.InstantiateObject<CoreUITextSetter>(prefab, null);
		Assert.NotSame(prefab.GetComponent<CoreUITextSetter>(), setter);
		Assert.Same(setter.GetComponent<Text>(), setter.textField);
		Assert.Equal(new Vector2(0, 1), setter.rectTransform.anchorMin);
	}
}
