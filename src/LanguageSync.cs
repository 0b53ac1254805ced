/*
 * Keeps FabricManager's language equal to Localization.language. The language is set once on
 * injection and again on each onLocalize event, until framework destruction unsubscribes the
 * handler.
 */
using Fabric;
using Svelto.Context;

sealed class LanguageSync : Svelto.IoC.IInjectionListener, IWaitForFrameworkDestruction
{
    public LanguageSync()
    {
    }

    public void OnDependenciesInjected()
    {
        ApplyLanguage();
        Localization.onLocalize += ApplyLanguage;
    }

    public void OnFrameworkDestroyed()
    {
        Localization.onLocalize -= ApplyLanguage;
    }

    void ApplyLanguage()
    {
        FabricManager.Instance.SetLanguageByName(Localization.language);
    }
}
