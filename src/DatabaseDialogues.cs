/// <summary>
/// Scenario 4 dialogue keys. A member's name (ToString) is the key, so each must equal the name
/// of a dialogue in Resources/Dialogues and keep its spelling.
/// </summary>
public enum DatabaseDialogues
{
    stroke_patient_state_0,
    stroke_patient_state_1,
    stroke_patient_state_2,
    stroke_patient_state_3,
    stroke_patient_state_4,
    stroke_patient_state_5,
    stroke_patient_state_6,
    stroke_patient_state_7,
    newstroke_dialogue_2,
    newstroke_dialogue_3,
    newstroke_dialogue_4,
    newstroke_dialogue_5,
    newstroke_dialogue_6,
    newstroke_dialogue_7,
    newstroke_dialogue_8,
    newstroke_dialogue_9,
    newstroke_dialogue_10,
    newstroke_dialogue_11,
    newstroke_dialogue_12,
    newstroke_dialogue_13,
    newstroke_dialogue_14,
    newstroke_dialogue_15,
    newstroke_dialogue_16,
    newstroke_dialogue_17,
    newstroke_dialogue_18,
    newstroke_dialogue_20,
    newstroke_dialogue_21,
    newstroke_dialogue_22,
    newstroke_dialogue_23,
    newstroke_dialogue_26,
    newstroke_dialogue_27,
    newstroke_dialogue_28,
    newstroke_dialogue_29,
    newstroke_dialogue_30,
    newstroke_dialogue_31,
    newstroke_dialogue_32,
    newstroke_dialogue_33
}
