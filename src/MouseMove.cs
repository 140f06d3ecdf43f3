/*
 * Declares an empty Unity component with no fields, methods or per-frame behaviour.
 */
using UnityEngine;

public class MouseMove : MonoBehaviour
{
}
