/*
 * Every half second, activates _root while its 2D distance from the exploration camera is within
 * _disableDistance divided by the camera zoom, and deactivates it otherwise.
 */
using System.Collections;
using UnityEngine;

[DisallowMultipleComponent]
public class GameObjectDisableDistance : MonoBehaviour {
    [SerializeField]
    private float _disableDistance = 30.0f;
    [SerializeField]
    private GameObject _root;

    private tk2dCamera _mainCamera;
    private float _previousZoomFactor;
    /// <summary>
    /// A squared limit, compared against a squared distance; for example, 30 at zoom 1 gives 900.
    /// </summary>
    private float _maxDistance;

    void Start() {
        _mainCamera = JotunUtil.ExplorationCamera;
        _previousZoomFactor = _mainCamera.ZoomFactor;
        _maxDistance = _disableDistance / _mainCamera.ZoomFactor * (_disableDistance / _mainCamera.ZoomFactor);

        StartCoroutine(UpdateSprites());
    }

    IEnumerator UpdateSprites() {
        while (gameObject.activeSelf) {
            // Once _root has been destroyed, this component removes itself and the loop ends.
            if (_root == null) {
                Destroy(this);
                yield break;
            }

            if (_previousZoomFactor != _mainCamera.ZoomFactor) {
                // After a zoom change the distance is worked out as in Start, so zoom 4 gives
                // (30/4)^2.
                float zoomFactor = _mainCamera.ZoomFactor;
                _maxDistance = _disableDistance / zoomFactor * (_disableDistance / zoomFactor);
                _previousZoomFactor = _mainCamera.ZoomFactor;
            }

            Vector3 cameraPosition = _mainCamera.transform.position;
            // The Vector2 cast drops z, and sqrMagnitude skips the square root, which is why
            // _maxDistance is kept squared.
            float distance = ((Vector2)(_root.transform.position - cameraPosition)).sqrMagnitude;

            if (distance < _maxDistance) {
                _root.SetActive(true);
            }
            else {
                _root.SetActive(false);
            }

            yield return new WaitForSeconds(0.5f);
        }
    }
}
