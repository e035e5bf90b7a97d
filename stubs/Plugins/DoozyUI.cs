// Stand-in for DoozyUI: a UIElement names its panel; UIManager shows or hides the matching panels by activating them, hidden ones included.
using System.Linq;
using UnityEngine;

namespace DoozyUI
{
    public class UIElement : MonoBehaviour
    {
        public string elementName;
        public string elementCategory;
    }

    public static class UIManager
    {
        public static void ShowUiElement(string elementName, string elementCategory) => Set(elementName, elementCategory, true);
        public static void HideUiElement(string elementName, string elementCategory) => Set(elementName, elementCategory, false);

        static void Set(string elementName, string elementCategory, bool show)
        {
            foreach (var e in Resources.FindObjectsOfTypeAll<UIElement>().Where(e => e.elementName == elementName && e.elementCategory == elementCategory))
                e.gameObject.SetActive(show);
        }
    }
}
