namespace Game.Environment
{
    public interface IEdible
    {
        void Eaten();
    }
}
