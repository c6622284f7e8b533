public interface syvelinIAnimatorBase
{
}
