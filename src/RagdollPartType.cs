/// <summary>
/// The three torso parts of the ragdoll (RagdollPart.T_BODY_0..2), as plain ints.
/// </summary>
public static class RagdollPartType
{
	public const int TORSO = RagdollPart.T_BODY_0;
	public const int PELVIS = RagdollPart.T_BODY_1;
	public const int HEAD = RagdollPart.T_BODY_2;
}
