using UnityEngine;

// Each ButtonID is read as the input button of the same name
public enum ButtonID
{
	Thrust,
	Fire,
	RotateLeft,
	RotateRight,
	JoyFire1,
	JoyFire2,
	JoyRotateLeft,
	JoyRotateRight,
}

// A stick read from a pair of input axes; its angle is the ship's (0 = +x, counter-clockwise)
public class VirtualJoystick
{
	public float k_deadZone = 0.2f;

	string m_horizontalAxis;
	string m_verticalAxis;
	Vector2 m_position;

	public VirtualJoystick(string horizontalAxis, string verticalAxis)
	{
		m_horizontalAxis = horizontalAxis;
		m_verticalAxis = verticalAxis;
	}

	public void read()
	{
		m_position = new Vector2(Input.GetAxis(m_horizontalAxis), Input.GetAxis(m_verticalAxis));
	}

	public void reset()
	{
		m_position = Vector2.zero;
	}

	public bool isStickBeingPushed()
	{
		return m_position.magnitude > k_deadZone;
	}

	public float getAngleDegrees()
	{
		return Mathf.Atan2(m_position.y, m_position.x) * Mathf.Rad2Deg;
	}
}

// A real gamepad's stick
public class RealJoystick : VirtualJoystick
{
	public RealJoystick() : base("Horizontal", "Vertical")
	{
	}
}

public class ButtonManagerScript : MonoBehaviour
{
	// the on-screen stick feeds these axes
	public VirtualJoystick aimDirectionStick = new VirtualJoystick("AimHorizontal", "AimVertical");
	public RealJoystick realJoyStick = new RealJoystick();

	static readonly ButtonID[] s_buttonIDs = (ButtonID[])System.Enum.GetValues(typeof(ButtonID));
	bool[] m_held = new bool[s_buttonIDs.Length];
	bool[] m_pressedThisFrame = new bool[s_buttonIDs.Length];

	public bool getButton(ButtonID id)
	{
		return m_held[(int)id];
	}

	// true only in the frame the button went down
	public bool getDebouncedButton(ButtonID id)
	{
		return m_pressedThisFrame[(int)id];
	}

	public void clearButtons()
	{
		System.Array.Clear(m_held, 0, m_held.Length);
		System.Array.Clear(m_pressedThisFrame, 0, m_pressedThisFrame.Length);
	}

	public void resetStick()
	{
		aimDirectionStick.reset();
	}

	void Update()
	{
		foreach(ButtonID id in s_buttonIDs)
		{
			bool held = Input.GetButton(id.ToString());
			m_pressedThisFrame[(int)id] = held && !m_held[(int)id];
			m_held[(int)id] = held;
		}

		aimDirectionStick.read();
		realJoyStick.read();
	}
}
