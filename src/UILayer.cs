using UnityEngine;

/// <summary>
/// One entry of UILayersController's stack; default(UILayer) is the empty slot.
/// </summary>
public struct UILayer
{
	public int index;
	public GameObject instance;
	public bool disableLastLayer;

	public UILayer(int index, GameObject instance, bool disableLastLayer)
	{
		this.index = index;
		this.instance = instance;
		this.disableLastLayer = disableLastLayer;
	}

	public static bool operator ==(UILayer a, UILayer b)
	{
		// Reference comparison, so a layer whose object was destroyed still differs from the empty slot.
		// The index is left out: an entry that the stack shifted down is still the layer it was.
		return ReferenceEquals(a.instance, b.instance) && a.disableLastLayer == b.disableLastLayer;
	}

	public static bool operator !=(UILayer a, UILayer b)
	{
		return !(a == b);
	}

	public override bool Equals(object obj)
	{
		return obj is UILayer && this == (UILayer)obj;
	}

	public override int GetHashCode()
	{
		return (object)instance == null ? 0 : instance.GetHashCode();
	}
}
