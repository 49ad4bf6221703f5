// Stand-in for NGUI's UIButtonScale: scales a button while pressed or hovered (no visible effect here).
using UnityEngine;

public class UIButtonScale : MonoBehaviour
{
}
