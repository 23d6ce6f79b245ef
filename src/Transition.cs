/// <summary>
/// Plain serializable data: from and to names, two frame numbers, and two blend values.
/// </summary>
[System.Serializable]
public class Transition {
    public string From = string.Empty;
    public string To = string.Empty;
	public int FromCuteFrame;
	public int ToCuteFrame;
	public float BlendSpeed;
	public float BlendMidPointOffset;
}
