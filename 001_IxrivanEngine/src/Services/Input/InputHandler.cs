/*
 * Base for named input handlers; the name is fixed at construction.
 */
namespace Ixrivan.Engine.Services.Input
{
    public abstract class InputHandler
    {
        protected InputHandler(string name)
        {
            Name = name;
        }

        public string Name { private set; get; }
    }
}
