/*
 * Fills a window with one localized text entry per key in whatsNewKeys, stacked from the top
 * inside textContainer. It then registers the window as a UI layer, which CloseWindow closes.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class UIWhatsNewWindow : MonoBehaviour
{
    private UILayersController uiLayersController;

    public GameObject textContainer;
    public GameObject whatsNewPrefab;
    public string[] whatsNewKeys;

    private float lastPositionY;

    private void Start()
    {
        RectTransform containerTransform = textContainer.GetComponent<RectTransform>();
        float entryWidth = containerTransform.rect.width;
        // The container height is split evenly: a 300-unit container with three keys gives
        // 100-unit entries at y 0, -100 and -200. An empty whatsNewKeys array creates no entries.
        float entryHeight = containerTransform.rect.height / whatsNewKeys.Length;

        for (int i = 0; i < whatsNewKeys.Length; i++)
        {
            GameObject entry = Instantiate(whatsNewPrefab, textContainer.transform);
            RectTransform entryTransform = entry.GetComponent<RectTransform>();
            entryTransform.anchoredPosition = new Vector2(entryTransform.anchoredPosition.x, lastPositionY);

            Text entryText = entry.GetComponent<Text>();
            entryText.text = ScriptLocalization.Get(whatsNewKeys[i]);
            entryTransform.sizeDelta = new Vector2(entryWidth, entryHeight);
            lastPositionY -= entryHeight;
        }

        uiLayersController = StationInjector.the.InjectInstance<UILayersController>();
        uiLayersController.AddLayer(gameObject, false);
    }

    public void CloseWindow()
    {
        uiLayersController.CloseLastLayer(true);
    }
}
