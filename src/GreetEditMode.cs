/// <summary>
/// Greet edit modes: eGreet is 0 and eVoice is 1, nothing else.
/// </summary>
public enum GreetEditMode
{
	eGreet = 0,
	eVoice = 1	
}
