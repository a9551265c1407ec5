/*
 * Declares the Hiddens class in CyteLin.Business, which has no members.
 */
using Maestro;

namespace CyteLin.Business
{
    public class Hiddens
    {
    }
}
