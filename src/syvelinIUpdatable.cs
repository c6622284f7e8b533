public interface syvelinIUpdatable
{
	void Update();
}
