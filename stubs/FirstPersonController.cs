// Stand-in for Unity Standard Assets' FirstPersonController (outside code): the joystick's input and the
// walking flag, which the host sets as the joystick would.
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
	public class FirstPersonController : MonoBehaviour
	{
		public Vector2 m_Input;
		public bool m_IsWalking;
	}
}
