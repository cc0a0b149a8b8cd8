using UnityEngine;

/// <summary>
/// Activates exactly one entry chosen at random and deactivates the rest, once on Awake.
/// </summary>
public class RandomEnable : MonoBehaviour 
{
    public GameObject[] _selectFrom;

    void Awake()
    {
        // The integer range excludes Length, so exactly one entry stays active.
        int selectedIndex = Random.Range(0, _selectFrom.Length);
        for (int i = 0; i < _selectFrom.Length; i++)
        {
            _selectFrom[i].SetActive(i == selectedIndex);
        }

        enabled = false;
    }
}
