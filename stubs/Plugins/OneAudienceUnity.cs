// Stand-in for the OneAudience plug-in component: keeps what it was told, sends nothing.
using UnityEngine;

public class OneAudienceUnity : MonoBehaviour
{
	public bool initialized;
	public bool optedOut;
	public string emailAddress;

	public void init(string key)
	{
		initialized = true;
	}

	public void optout()
	{
		optedOut = true;
	}

	public void setEmailAddress(string email)
	{
		emailAddress = email;
	}
}
