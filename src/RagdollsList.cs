/// <summary>
/// The three torso parts of the ragdoll (RagdollPart.T_BODY_0..2).
/// </summary>
public enum RagdollsList
{
	FRAME = 6,
	TYPE_1_TRIANGLE = 7,
	TYPE_2_TRIANGLE = 8
}
