/*
 * Keeps one object per name alive across scene loads. A later copy with the same name destroys
 * itself at once, while the first copy also keeps the LanguageManager instance.
 */
using UnityEngine;
using System.Linq;
using SmartLocalization;

public class PersistentObject :MonoBehaviour
{
    private void Awake()
    {
        PersistentObject[] objs =  FindObjectsOfType(typeof(PersistentObject)) as PersistentObject[];
        if(objs.Any(go => go.name == gameObject.name && go != this))
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            LanguageManager lm = LanguageManager.Instance;
            DontDestroyOnLoad(lm);
            DontDestroyOnLoad(gameObject);
        }
    }
}
