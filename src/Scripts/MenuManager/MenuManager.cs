/*
 * Gives UI one public method per language. Each method sets that language in the localization
 * library and then refreshes localized images. The six setters differ only in the SystemLanguage
 * value they pass.
 */
using DFTGames.Localization;
using UnityEngine;

public class MenuManager : MonoBehaviour
{
    #region variables

    bool _english;
    bool _spanish;
    bool _german;
    bool _french;
    bool _portuguese;
    bool _italian;

    #endregion

    #region methods
    public void SetEnglish()
    {
        // The image refresh takes no argument, so it runs after the language has been set.
        LocalizeBase.SetCurrentLanguage(SystemLanguage.English);
        LocalizeImage.SetCurrentLanguage();
    }

    public void SetItalian()
    {
        LocalizeBase.SetCurrentLanguage(SystemLanguage.Italian);
        LocalizeImage.SetCurrentLanguage();
    }
    public void SetPortuguese()
    {
        LocalizeBase.SetCurrentLanguage(SystemLanguage.Portuguese);
        LocalizeImage.SetCurrentLanguage();
    }

    public void SetGerman()
    {
        LocalizeBase.SetCurrentLanguage(SystemLanguage.German);
        LocalizeImage.SetCurrentLanguage();
    }

    public void SetFrench()
    {
        LocalizeBase.SetCurrentLanguage(SystemLanguage.French);
        LocalizeImage.SetCurrentLanguage();
    }

    public void SetSpanish()
    {
        LocalizeBase.SetCurrentLanguage(SystemLanguage.Spanish);
        LocalizeImage.SetCurrentLanguage();
    }
    #endregion
}
