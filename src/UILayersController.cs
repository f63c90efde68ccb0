/*
 * Keeps a stack of up to 16 UI GameObjects, with slot 0 as the base and currentLayerIndex marking
 * the top. AddLayer pushes and activates an object, optionally hiding the one below, and
 * CloseLayer removes any non-base layer by hiding or destroying it and lowering the top. Both are
 * announced through the two signals.
 */
using UnityEngine;

public class UILayersController : MonoBehaviour
{
	public const int MAX_LAYER_COUNT = 16;

	public int currentLayerIndex;

	public bool layerClosedThisFrame;

	public UILayer[] layers = new UILayer[MAX_LAYER_COUNT];

	public StationTypedSignal<UILayer> layerOpened = new StationTypedSignal<UILayer>();

	public StationTypedSignal<UILayer> layerClosed = new StationTypedSignal<UILayer>();

	public UILayer currentLayer
	{
		get
		{
			return this.layers[this.currentLayerIndex];
		}
	}

	public bool onBaseLayer
	{
		get
		{
			return this.currentLayerIndex == 0;
		}
	}

	private void Awake()
	{
		// Registers this instance with StationInjector under its own type.
		StationInjector.the.SetObject<UILayersController>(this);
	}

	private void LateUpdate()
	{
		// Clearing the flag after the Update calls lets code in Update see a close made earlier in
		// the same frame.
		this.layerClosedThisFrame = false;
	}

	public void SetBaseLayer(GameObject baseObject)
	{
		// Old entries are dropped without being deactivated and without closed signals.
		for (int i = 0; i < MAX_LAYER_COUNT; i++)
		{
			this.layers[i] = default(UILayer);
		}
		baseObject.SetActive(true);
		this.layers[0] = new UILayer(0, baseObject, false);
		this.currentLayerIndex = 0;
	}

	public UILayer AddLayer(GameObject newLayer, bool disableLastLayer = false)
	{
		// The top usable slot is 15, so on a full stack nothing changes and the default value is
		// returned.
		if (this.currentLayerIndex < MAX_LAYER_COUNT - 1)
		{
			if (disableLastLayer)
			{
				this.layers[this.currentLayerIndex].instance.SetActive(false);
			}
			this.currentLayerIndex++;
			newLayer.SetActive(true);
			UILayer layer = new UILayer(this.currentLayerIndex, newLayer, disableLastLayer);
			this.layers[this.currentLayerIndex] = layer;
			this.layerOpened.Dispatch(layer);
			return layer;
		}
		return default(UILayer);
	}

	public bool CloseLayer(int layerIndex, bool destroyLayer = false)
	{
		// Index 0 and indices above the top return false without touching the stack.
		return layerIndex > 0 && layerIndex <= this.currentLayerIndex && this.CloseLayer(this.layers[layerIndex], destroyLayer);
	}

	public bool CloseLayer(UILayer layer, bool destroyLayer = false)
	{
		// Only a non-base layer with a live instance is closed; otherwise nothing changes and
		// false is returned.
		bool closed = layer.index > 0 && layer.instance != null;
		if (closed)
		{
			this.layerClosedThisFrame = true;
			this.layers[layer.index] = default(UILayer);
			if (destroyLayer)
			{
				UnityEngine.Object.Destroy(layer.instance);
			}
			else
			{
				layer.instance.SetActive(false);
			}
			this.layerClosed.Dispatch(layer);
			// Closing below the top shifts every entry above it down one slot, with its new index,
			// stopping at the first empty slot or the array end, and empties the slot freed on top.
			if (layer.index != this.currentLayerIndex)
			{
				bool moreAbove = true;
				int j = layer.index + 1;
				while (moreAbove)
				{
					this.layers[j - 1] = this.layers[j];
					this.layers[j - 1].index = j - 1;
					j++;
					moreAbove = (j < MAX_LAYER_COUNT && this.layers[j] != default(UILayer));
				}
				this.layers[j - 1] = default(UILayer);
			}
			this.currentLayerIndex--;
			// If the closed layer hid the one beneath it when it was added, whichever layer is now
			// on top is reactivated and announced as opened.
			if (layer.disableLastLayer && this.layers[this.currentLayerIndex] != default(UILayer))
			{
				layer = this.layers[this.currentLayerIndex];
				layer.instance.SetActive(true);
				this.layerOpened.Dispatch(layer);
			}
		}
		return closed;
	}

	public bool CloseLastLayer(bool destroyLayer = false)
	{
		return this.CloseLayer(this.currentLayerIndex, destroyLayer);
	}

	public void CloseAllLayers(bool destroyLayers = false)
	{
		// Closes from the top down until only the base layer remains.
		while (this.currentLayerIndex > 0)
		{
			this.CloseLastLayer(destroyLayers);
		}
	}
}
