// placeholder
class P { static void Main() {} }
