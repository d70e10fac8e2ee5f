/// <summary>
/// Medication kinds, named by drug and, for some, by dose or route.
/// </summary>
public enum MedType
{
	morphine10mg,
	morphine20mg,
	naxolon08mg,
	paracetamol,
    piperacillin,
    paracetamol_iv_1g,
    morphineIV_2_5mg,
    paracetamol_iv_1gm
}
