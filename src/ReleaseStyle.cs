/*
 * NoChange: weight stays constant
 * GetFromHand: get weight from rigidbody in hand
 * ShortEstimation: estimate weight by velocity of current and last frame
 * AdvancedEstimation: estimate weight by velocity of current and last frame +
 * derive of this velocity 
 */
 public enum ReleaseStyle {
     /// <summary>
     /// NoChange is 0, so an unassigned release style keeps the weight.
     /// </summary>
     NoChange, GetFromHand, ShortEstimation, AdvancedEstimation
 }
