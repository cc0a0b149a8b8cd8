/*
 * On enable, moves and turns this object to the transform of the first entry whose flag is set in
 * the current save, so list order sets priority. With no match, the object stays where it is.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Linq;

public class VariableStartPoint : MonoBehaviour 
{
    [System.Serializable]
    public class FlagStartPoint
    {
        public JotunFlag flag;
        public Transform newTransform;
    }

    public List<FlagStartPoint> _flagStartPoints = new List<FlagStartPoint>();

    void OnEnable()
    {
        FlagStartPoint select = _flagStartPoints.FirstOrDefault(p => SaveManager.GetInstance().currentSaveGame.HasFlag(p.flag));
        if(select != null)
        {
            transform.position = select.newTransform.position;
            transform.rotation = select.newTransform.rotation;
        }
    }

    void OnDestroy()
    {
        _flagStartPoints.Clear();
    }
}
