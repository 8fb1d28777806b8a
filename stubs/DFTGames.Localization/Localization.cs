// Stand-in for DFTGames Localization (Unity asset): strings per language from Resources/Languages/<Language>.json ({"key":"value"}).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DFTGames.Localization
{
    public abstract class LocalizeBase : MonoBehaviour
    {
        public string localizationKey;
        static Dictionary<string, string> strings;

        public abstract void UpdateLocale();

        protected void OnEnable() => UpdateLocale();

        public static void SetCurrentLanguage(SystemLanguage language)
        {
            PlayerPrefs.SetString("Language", language.ToString());
            Load(language.ToString());
        }

        public static string GetLocalizedString(string key)
        {
            if (strings == null) Load(PlayerPrefs.GetString("Language", "English"));
            return strings.TryGetValue(key ??= "", out var value) ? value : key;
        }

        static void Load(string language)
        {
            var file = Resources.Load("Languages/" + language, typeof(TextAsset)) as TextAsset;
            strings = System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(file.text);
        }
    }

    public class LocalizeImage : LocalizeBase
    {
        public static void SetCurrentLanguage()
        {
            foreach (var l in FindObjectsOfType<LocalizeImage>()) l.UpdateLocale();
        }

        public override void UpdateLocale() => GetComponent<Image>().sprite = Resources.Load(GetLocalizedString(localizationKey), typeof(Sprite)) as Sprite;
    }
}
