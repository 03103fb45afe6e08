/// <summary>
/// Tells left input from right input.
/// </summary>
public enum InputType {
    LeftInput,
    RightInput
}
