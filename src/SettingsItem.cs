/// <summary>
/// Settings entries, each named for a scenario 1–3 situation; with no explicit values, their
/// integers follow declaration order, starting at 0.
/// </summary>
public enum SettingsItem{
	settings_scenario3_glassWater,
	settings_scenario2_henrikTalksAtBeginning,
	settings_scenario2_henrikDaughterCall,
	settings_scenario2_henrikComplains,
	settings_scenario1_colleagueBorrowsGlucometer,
	settings_scenario1_patientWantsValues,
	settings_scenario1_patientNeedsToVomit,
	settings_scenario1_patientComplains,
	settings_scenario1_patientComplainsCallsHeadNurse
}
