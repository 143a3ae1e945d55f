/*
 * Reads an app key on Awake and, if one is found, subscribes to "StartAgeDependentPlugins" so
 * StartPlugin passes the key to a OneAudienceUnity component's init. The static OptOut and
 * SetEmailAddress forward to the same component through Instance, which finds one in the scene or
 * creates a GameObject holding one. Every call into the component swallows any exception.
 */
using UnityEngine;

public class OneAudienceStart : MonoBehaviour
{
    private static OneAudienceUnity oa_Instance;
    private string appKey = string.Empty;

    private static OneAudienceUnity Instance
    {
        get
        {
            if (oa_Instance == null)
            {
                oa_Instance = FindObjectOfType<OneAudienceUnity>();

                if (oa_Instance == null)
                {
                    var owner = new GameObject("OneAudience");
                    oa_Instance = owner.AddComponent<OneAudienceUnity>();
                }
            }

            return oa_Instance;
        }
    }

    void Awake()
    {
        appKey = KeyVault.Keys.GetKey("IhLoejf7762xAza7202xJA0418nzReWxjgKt");

        if(string.IsNullOrEmpty(appKey))
        {
            return;
        }

        // Removing before adding keeps a repeated Awake from registering StartPlugin twice.
        EventManager.RemoveEventListener("StartAgeDependentPlugins", StartPlugin);
        EventManager.AddEventListener("StartAgeDependentPlugins", StartPlugin);

        // Caches null if this GameObject has no OneAudienceUnity, so Instance then searches the
        // scene or creates one.
        oa_Instance = GetComponent<OneAudienceUnity>();
    }
    
    public static void OptOut()
    {
        try
        {
            Instance.optout();
        }
        catch
        {
            // ignored
        }
    }

    public static void SetEmailAddress(string userEmail)
    {
        try
        {
            Instance.setEmailAddress(userEmail);
        }
        catch
        {
            // ignored
        }
        
    }

    void StartPlugin()
    {
        if(string.IsNullOrEmpty(appKey))
        {
            return;
        }

        try
        {
            Instance.init(appKey);
        }
        catch
        {
            // ignored
        }

    }
}
