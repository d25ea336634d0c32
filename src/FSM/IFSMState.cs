public interface IFSMState {
    void OnEnter();
    void OnLeave();
    void UpdateState();
}
