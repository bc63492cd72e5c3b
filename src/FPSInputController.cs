/*
 * Declares no members; only its inherited enabled flag is ever read.
 */
using UnityEngine;

public class FPSInputController : MonoBehaviour
{
}
