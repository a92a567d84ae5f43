/// <summary>
/// A state of the hierarchical StateMachine.
/// </summary>
public interface State
{
    void enter();
    void exit();
    bool processMessage(StateMachineMessage msg);
    string getName();
}
