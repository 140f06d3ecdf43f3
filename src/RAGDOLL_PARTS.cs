/// <summary>
/// The ragdoll part types, as RagdollPart.T_* numbers them.
/// </summary>
public enum RAGDOLL_PARTS
{
	HEAD = 1,
	HAND_L0 = 2,
	HAND_L1 = 3,
	HAND_R0 = 4,
	HAND_R1 = 5,
	BODY0 = 6,
	BODY1 = 7,
	BODY2 = 8,
	LEG_L0 = 9,
	LEG_L1 = 10,
	LEG_R0 = 11,
	LEG_R1 = 12
}
