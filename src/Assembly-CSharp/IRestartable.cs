// Components that the Restart script puts back to their initial state.
public interface IRestartable
{
    void Restart();
}
