/*
 * Deactivates its GameObject when the level loader raises LevelChanged, listening only while this
 * component is enabled.
 */
using UnityEngine;

public class DisableOnLoading : MonoBehaviour {
    void OnEnable() {
        LevelLoader.GetInstance().LevelChanged += DisableSelf;
    }

    void OnDisable() {
        LevelLoader.GetInstance().LevelChanged -= DisableSelf;
    }

    private void DisableSelf() {
        gameObject.SetActive(false);
    }
}
