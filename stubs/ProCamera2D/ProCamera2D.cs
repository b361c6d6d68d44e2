// Stand-in for ProCamera2D (camera, plain): the camera component keeps the targets it is given.
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2D : MonoBehaviour
    {
        public List<Transform> CameraTargets = new List<Transform>();
        public void AddCameraTarget(Transform target) => CameraTargets.Add(target);
    }
}
