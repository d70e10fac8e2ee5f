/// <summary>
/// Names the transitions the game can run: menu and account switches, hand washing, fight endings,
/// medicine, bed-rest positions, and scenario-specific steps prefixed by scenario number. unset
/// comes first and is therefore the default zero value. No member has an explicit value, so each
/// integer follows declaration order. Because the scenario groups are interleaved, inserting a
/// member anywhere renumbers all the members after it, which matters wherever these values are
/// stored as integers.
/// </summary>
public enum TransitionType 
{
	unset,
	switchToNewAccount,
	washHands,
	switchToLobbies,
	switchToMainMenu,
	endFightWin,
	endFightLose,
	switchToOptions,
	effect,
	scenario3_borrowItem,
	scenario3_moveNurseToPatient,
	scenario3_moveNurseToStation,
	scenario3_borrowItemEnd,
	scenario3_openSafe,
	scenario3_vomitsInBag,
	scenario3_vomits,
	scenario3_vomitComplaint,
	scenario3_complaint,
	backToTitle,
	scenario3_hardEnd,
    scenario2_oxygenHumidifier,
    scenario2_insertUrinaryCatheter,
    scenario2_cough,
    scenario2_doctorComes,
    scenario2_endTimelapse,
    scenario2_endTimelapse2,
    giveMedicine,
    scenario2_cpap,
    scenario2_cpapEnd,
    scenario2_timelapseToEndDialogue,
	scenario4_stateTransition,
	scenario2_transitionIntoProperBedrest,
	scenario3_vomitMoveNurseToPatient,
	scenario4_sitPatientUprightNurseComes,
	scenario2_henrikSit,
	scenario2_deployAirOxyblender,
	bedRest0,
	bedRest20,
	bedRest45,
	bedRest90,
	scenario2_niv,
	scenario2_relativeCallStart,
	scenario2_relativeCallAccepts,
	scenario2_relativeCallEnd,
	scenario5_patientFalls,
	scenario5_patientComplains,
	scenario5_patientSitsTableWheelchair,
	scenario5_patientSitsTableWalkingAssistance,
	scenario5_patientSitsBedWithFood,
	scenario5_daughterComes,
	scenario5_daughterMovesWithPlayerToNurseRoom,
	scenario5_patientSitsAtBedSafe,
	scenario5_patientFallsGetAnnaForcedEnd,
	scenario5_fallPatientBackToBed,
	scenario5_fallBringBackNurse,
	scenario5_getAnnaFalseAlarm,
	scenario5_colleagueComes,
	scenario5_colleagueLeaves,
	scenario5_daughterStepAway,


}
