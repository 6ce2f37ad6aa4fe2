namespace Contracts.WebAccess
{
    interface IJournalsService
    {
    }
}
