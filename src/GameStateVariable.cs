// exists as possible trigger
public enum GameStateVariable
{
	/// <summary>
	/// unset, as the first member, has value 0 and is the default; every member takes its integer
	/// from its position, so inserting a member above an existing one changes that member's number.
	/// </summary>
	unset,
	scenarioJones_morphinePoisoning,
	scenario4_didOralHygiene,
	scenario4_didGiveWater,
	scenario4_didGiveParacetamol,
	scenario4_didSuctionOralCavity,
	scenario4_didSitPatientUpright,
	scenario4_didGive5LO2,
	scenario4_didPutHandOnShoulder,
	scenario4_increasedOxygen,
	scenario4_didCheckPrescriptionChart,
	scenario4_didContactDoctor,
	scenario4_state0_checkedEWS,
	scenario4_state0_calledDoctorUsingISBAR,
	scenario4_state0_checkedEWSAndReportedItToNurse,
	scenario4_state0_calledNurseReportWithoutEWS,
	scenario4_state0_hasToCheckMedicationChart,
    scenario4_state0_doctor_hadDialogue9,
	scenario4_state0_doctor_hadDialogue11,
	scenario4_state1_doctor_hadDialogue14,
	scenario4_state1_doctor_hadDialogue30,
	scenario4_state0_checkedTemperature,
	scenario4_state0_doctor_hadAction8Dialogue,
	scenario4_checkedPrescriptionChart,
	scenario4_gavePatientWater,
	scenario4_state7_checkedEWS,
    /// <summary>
    /// These scenario3 and scenario4 members come after the scenario4 block, so their numbers
    /// follow declaration order, not scenario grouping.
    /// </summary>
    scenario3_knowsSafeCode,
    scenario3_hadVomit,
    scenario4_knowsAboutDog
}
