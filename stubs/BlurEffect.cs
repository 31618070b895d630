// Stand-in for the camera's blur image effect (a renderer): an empty behaviour.
using UnityEngine;

public class BlurEffect : MonoBehaviour { }
