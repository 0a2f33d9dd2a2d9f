// Replaces the vehicle-controller asset (RCC): the scripts only switch its player and AI
// controllers on and off, so each is a component with nothing but its enabled state.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour { }

public class RCC_AICarController : MonoBehaviour { }
