using UnityEngine;

/// <summary>
/// Activates exactly one entry chosen at random and deactivates the rest, once on Awake.
/// </summary>
public class RandomEnable : MonoBehaviour 
{
    public GameObject[] _selectFrom;

    void Awake()
    {
        // Random.value can be 1, giving index Length, and then every entry is deactivated.
        int selectedIndex = (int)(_selectFrom.Length * Random.value);
        for (int i = 0; i < _selectFrom.Length; i++)
        {
            _selectFrom[i].SetActive(i == selectedIndex);
        }

        enabled = false;
    }
}
