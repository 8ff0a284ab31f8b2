/*
 * Holds a settable Repositorio for services; it stays null until it is assigned.
 */
namespace Domain.service
{
    public class BasicService
    {
        protected Repositorio repositorio;

        public Repositorio Repositorio
        {
            get { return repositorio; }
            set { repositorio = value; }
        }
    }
}
