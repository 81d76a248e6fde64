// Stand-in for the EasyAR 2.x SDK: ARBuilder.Instance lists the camera devices of the scene (each one
// registers itself on Awake), and a camera device starts and stops capturing (IsCapturing tells which).
using System.Collections.Generic;
using UnityEngine;

namespace EasyAR {
    public class CameraDeviceBaseBehaviour : MonoBehaviour {
        public bool IsCapturing { get; private set; }
        public bool StartCapture() { IsCapturing = true; return true; }
        public bool StopCapture() { IsCapturing = false; return true; }
        void Awake() => ARBuilder.Instance.CameraDeviceBehaviours.Add(this);
        void OnDestroy() => ARBuilder.Instance.CameraDeviceBehaviours.Remove(this);
    }

    public class ARBuilder {
        internal static ARBuilder instance; // Host.Reset drops it
        public static ARBuilder Instance => instance ?? (instance = new ARBuilder());
        public List<CameraDeviceBaseBehaviour> CameraDeviceBehaviours = new List<CameraDeviceBaseBehaviour>();
    }
}
