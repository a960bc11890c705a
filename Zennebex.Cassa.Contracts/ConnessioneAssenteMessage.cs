/*
 * Two message classes with no members, so only their type tells them apart.
 */
namespace Zennebex.Cassa.Contracts
{
    public class ConnessioneAssenteMessage
    {

    }


    public class ConnessionePresenteMessage
    {

    }
}
