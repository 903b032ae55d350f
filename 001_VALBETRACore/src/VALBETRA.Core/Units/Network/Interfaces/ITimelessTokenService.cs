/*
 * Holds one settable JWToken under the TimelessToken name.
 */
using VALBETRA.Core.Units.Network.Models;

namespace VALBETRA.Core.Units.Network.Interfaces
{
    public interface ITimelessTokenService
    {
        JWToken TimelessToken { get; set; }
    }
}
