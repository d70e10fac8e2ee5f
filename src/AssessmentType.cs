/// <summary>
/// Names the kinds of patient measurement, from pain scale through respiration rate.
/// </summary>
public enum AssessmentType
{
    painScale,
    temperature,
    pulse,
    bloodPressure,
    bloodGlucose,
    oxygenSaturation,
    respirationRate
};
