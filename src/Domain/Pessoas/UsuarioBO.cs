/*
 * A user record with no fields beyond those inherited from BasicBO.
 */
namespace Domain.Pessoas
{
    public class UsuarioBO : BasicBO
    {
    }
}
