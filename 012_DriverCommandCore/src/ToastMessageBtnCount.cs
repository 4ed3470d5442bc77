/// <summary>
/// Toast button count; the first three values equal their counts.
/// </summary>
public enum ToastMessageBtnCount
{
    HaveNoButton = 0,
    HaveOneButton = 1,
    HaveTwoButtons = 2,
    HaveAllButtons = 3
}
