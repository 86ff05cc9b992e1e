/// <summary>
/// No explicit values, so SwitchLeftRight is zero and the default.
/// </summary>
public enum eCloudFlowBehavior
{
    SwitchLeftRight, FlowTheSameWay
}
