/*
 * Registers this object as a decoy in PlayerTarget's shared list on Start. It is removed after
 * _lifetime seconds, when Explode shows the death effect, or when the object is destroyed.
 */
using UnityEngine;

public class PlayerDecoy : MonoBehaviour 
{
    public float _lifetime = 20.0f;
    public GameObject _deathEffect;

    private bool _isDecoyActive = false;

    void Start()
    {
        PlayerTarget._playerDecoys.Add(gameObject);
        _isDecoyActive = true;

        Invoke("Explode", _lifetime);
    }

    void OnDestroy()
    {
        if (_isDecoyActive)
        {
            PlayerTarget._playerDecoys.Remove(gameObject);
        }
    }

    void Explode()
    {
        _deathEffect.SetActive(true);
        _isDecoyActive = false;
        PlayerTarget._playerDecoys.Remove(gameObject);
    }
}
