using UnityEngine;

/// <summary>
/// Tags an object as an item of the patient's care (a device, a medicine, an aid): dropzones take
/// only the item types they allow, and the scenario manager raises the matching patient
/// interaction for it.
/// </summary>
public class PatientItem : MonoBehaviour
{
    [SerializeField]
    private PatientItemType _patientItemType = PatientItemType.unknown;

    public PatientItemType GetPatientItemType()
    {
        return _patientItemType;
    }
}
